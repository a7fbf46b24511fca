/*
 * Loads each saved setting through xmlConfig into the dialog's controls, lets language and skin
 * choices take effect as soon as they are picked, and writes every control's value back when the
 * window closes. Window_Loaded_1 reads the settings one key at a time and maps each value to a
 * combo index, a colour picker or a check box. Because the selection handlers are already
 * attached, setting a combo index there also re-applies the saved language and skin.
 * Window_Closed_1 reverses each mapping, so the stored strings must match the switch cases in both
 * methods. The colour swatches get their brushes from the pickers' SelectedColor through bindings,
 * so the close handler reads the colours from the buttons' backgrounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;

namespace TorreVex
{
    /// <summary>
    /// SetDialog.xaml 的互動邏輯
    /// </summary>
    public partial class SetDialog : Window
    {
        public SetDialog()
        {
            // Builds the controls and attaches the handlers declared in the XAML, so both must be
            // ready before Loaded runs.
            InitializeComponent();
        }

        /// <summary>
        /// 視窗拖曳移動
        /// </summary>
        private void lblTile_MouseDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The window has no system title bar (WindowStyle None), so dragging the title label
            // is the only way to move it.
            DragMove();
        }

        /// <summary>
        /// 關閉設定視窗
        /// </summary>
        private void btnSetClose_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closing raises Closed, which runs Window_Closed_1. The X button therefore also saves
            // the settings.
            this.Close();
        }
        /// <summary>
        /// 視窗初始化設定
        /// </summary>
        private void Window_Loaded_1(object sender, System.Windows.RoutedEventArgs e)
        {
            // Each call to ReadConfig reads one key from the configuration store.
            xmlConfig myconf = new xmlConfig();
            String mystr = myconf.ReadConfig("Language");
            // A value that matches no case leaves SelectedIndex at -1, so no language is shown,
            // and on close nothing is written for Language.
            switch (mystr)
            {
                case "en-US":
                    // Setting SelectedIndex raises cboLanguage_SelectionChanged_1. Opening the
                    // dialog therefore re-applies the saved culture and renames the open forms.
                    cboLanguage.SelectedIndex = 0;
                    break;
                case "zh-CN":
                    cboLanguage.SelectedIndex = 1;
                    break;
                case "zh-TW":
                    cboLanguage.SelectedIndex = 2;
                    break;
                case "de":
                    cboLanguage.SelectedIndex = 3;
                    break;
                case "ko-KR":
                    cboLanguage.SelectedIndex = 4;
                    break;
                case "ru-RU":
                    cboLanguage.SelectedIndex = 5;
                    break;
                case "es":
                    cboLanguage.SelectedIndex = 6;
                    break;

            }
            // Skin is stored as the digit of its combo index. Selecting an item here fires
            // cboSkin_SelectionChanged, which applies that skin.
            mystr = myconf.ReadConfig("Skin");
            switch (mystr)
            {
                case "0":
                    cboSkin.SelectedIndex = 0;
                    break;
                case "1":
                    cboSkin.SelectedIndex = 1;
                    break;
                case "2":
                    cboSkin.SelectedIndex = 2;
                    break;
            }

            mystr = myconf.ReadConfig("TempUnit");
            switch (mystr)
            {
                // The unit strings are matched exactly. The combo index, not the item text, is
                // what links them to Window_Closed_1.
                case "°C":
                    cboTempUnit.SelectedIndex = 0;
                    break;
                case "°F":
                    cboTempUnit.SelectedIndex = 1;
                    break;
                case "K":
                    cboTempUnit.SelectedIndex = 2;
                    break;                
            }
            mystr = myconf.ReadConfig("LengthUnit");
            switch (mystr)
            {
                case "m":
                    cboLengthUnit.SelectedIndex = 0;
                    break;
                case "ft":
                    cboLengthUnit.SelectedIndex = 1;
                    break;
            }

            //顯示目前邊框顏色
            mystr = myconf.ReadConfig("BorderColor");
            // Setting the picker's SelectedColor also recolours btnBorderColor, because that
            // button's background brush is bound to it. The string is the "#AARRGGBB" form written
            // on close.
            ColorPicker5.SelectedColor = (Color)ColorConverter.ConvertFromString(mystr);

            //顯示目前最高溫線色
            mystr = myconf.ReadConfig("MaxTempColor");
            ColorPicker3.SelectedColor = (Color)ColorConverter.ConvertFromString(mystr);

            //顯示目前最低溫線色
            mystr = myconf.ReadConfig("MinTempColor");
            ColorPicker4.SelectedColor = (Color)ColorConverter.ConvertFromString(mystr);

            //顯示目前選中點線色
            mystr = myconf.ReadConfig("SelectColor");
            ColorPicker1.SelectedColor = (Color)ColorConverter.ConvertFromString(mystr);

            //顯示目前未選中點線色
            mystr = myconf.ReadConfig("UnSelColor");
            ColorPicker2.SelectedColor = (Color)ColorConverter.ConvertFromString(mystr);

            //鎖定游標是否顯示
            chkLock.IsChecked = Convert.ToBoolean(myconf.ReadConfig("Lock"));

            //游標溫度數值是否顯示
            chkShowTemp.IsChecked = Convert.ToBoolean(myconf.ReadConfig("ShowTemp"));

            //最高溫度數值是否顯示
            chkShowMaxTemp.IsChecked = Convert.ToBoolean(myconf.ReadConfig("ShowMaxTemp"));

            //最低溫度數值是否顯示
            chkShowMinTemp.IsChecked = Convert.ToBoolean(myconf.ReadConfig("ShowMinTemp"));

        }



  
        /// <summary>
        /// 語言切換設定
        /// </summary>
        private void cboLanguage_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index 0 to 6 follows the item order in the XAML. An index of -1 matches no case and
            // changes nothing.
            switch (cboLanguage.SelectedIndex)
            {
                case 0:
                    // UpdateCulture handles the WPF side. The next lines handle Windows Forms
                    // windows, which it does not reach.
                    App.UpdateCulture("en-US");
                    // lang is assigned before the loop, so every getNames call in the loop sees
                    // the new language.
                    itext_4._2._0.MultiLanguage.lang = "en-US";
                    // OpenForms lists only Windows Forms forms open in this process. WPF windows
                    // are not part of it.
                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    {
                        itext_4._2._0.MultiLanguage.getNames(form);
                    }
                    break;
                case 1:
                    App.UpdateCulture("zh-CN");
                    itext_4._2._0.MultiLanguage.lang = "zh-CN";
                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    {
                        itext_4._2._0.MultiLanguage.getNames(form);
                    }
                    break;
                case 2:
                    App.UpdateCulture("zh-TW");
                    itext_4._2._0.MultiLanguage.lang = "zh-TW";
                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    {
                        itext_4._2._0.MultiLanguage.getNames(form);
                    }
                    break;
                case 3:
                    App.UpdateCulture("de");
                    itext_4._2._0.MultiLanguage.lang = "de";
                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    {
                        itext_4._2._0.MultiLanguage.getNames(form);
                    }
                    break;
                case 4:
                    App.UpdateCulture("ko-KR");
                    itext_4._2._0.MultiLanguage.lang = "ko-KR";
                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    {
                        itext_4._2._0.MultiLanguage.getNames(form);
                    }
                    break;
                case 5:
                    App.UpdateCulture("ru-RU");
                    itext_4._2._0.MultiLanguage.lang = "ru-RU";
                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    {
                        itext_4._2._0.MultiLanguage.getNames(form);
                    }
                    break;
                case 6:
                    App.UpdateCulture("es");
                    itext_4._2._0.MultiLanguage.lang = "es";
                    foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    {
                        itext_4._2._0.MultiLanguage.getNames(form);
                    }
                    break;
            }
        }
        /// <summary>
        /// 視窗關閉事件
        /// </summary>
        private void Window_Closed_1(object sender, EventArgs e)
        {

            // Closed runs after the window has closed, but the controls still hold their values
            // and are read here.
            xmlConfig myconf = new xmlConfig();
            //語言設定
            switch (cboLanguage.SelectedIndex)
            {
                case 0:
                    myconf.WriteConfig("Language", "en-US");
                    break;
                case 1:
                    myconf.WriteConfig("Language", "zh-CN");
                    break;
                case 2:
                    myconf.WriteConfig("Language", "zh-TW");
                    break;
                case 3:
                    myconf.WriteConfig("Language", "de");
                    break;
                case 4:
                    myconf.WriteConfig("Language", "ko-KR");
                    break;
                case 5:
                    myconf.WriteConfig("Language", "ru-RU");
                    break;
                case 6:
                    myconf.WriteConfig("Language", "es");
                    break;
            }
             switch (cboSkin.SelectedIndex)
            {
                case 0:
                    myconf.WriteConfig("Skin", "0");
                    break;
                case 1:
                    myconf.WriteConfig("Skin", "1");
                    break;
                case 2:
                    myconf.WriteConfig("Skin", "2");
                    break;
            }
             // Unlike language and skin, a unit change takes effect only when the dialog closes.
             // Besides saving the unit, this sets the static TempUnit and PdfTempUnit fields on
             // Templates.
             switch (cboTempUnit.SelectedIndex)
            {
                case 0:
                    myconf.WriteConfig("TempUnit", "°C");
                    itext_4._2._0.Templates.TempUnit = "°C";
                    itext_4._2._0.Templates.PdfTempUnit = "°C";
                    break;
                case 1:
                    myconf.WriteConfig("TempUnit", "°F");
                    itext_4._2._0.Templates.TempUnit = "°F";
                    itext_4._2._0.Templates.PdfTempUnit = "°F";
                    break;
                case 2:
                    myconf.WriteConfig("TempUnit", "K");
                    itext_4._2._0.Templates.TempUnit = "K";
                    itext_4._2._0.Templates.PdfTempUnit = "K";
                    break;

            }
             // The length unit is saved and copied into Templates.LengthUnit in the same way, also
             // only on close.
             switch (cboLengthUnit.SelectedIndex)
            {
                case 0:
                    myconf.WriteConfig("LengthUnit", "m");
                    itext_4._2._0.Templates.LengthUnit = "m";
                    break;
                case 1:
                    myconf.WriteConfig("LengthUnit", "ft");
                    itext_4._2._0.Templates.LengthUnit = "ft";
                    break;
            }

             // Each Background is the SolidColorBrush bound to its picker. Its ToString gives
             // "#AARRGGBB", for example "#FFFF0000" for opaque red, which Window_Loaded_1 parses
             // back with ColorConverter. The key-to-picker pairs are BorderColor 5, SelectColor 1,
             // UnSelColor 2, MaxTempColor 3 and MinTempColor 4.
             myconf.WriteConfig("BorderColor", btnBorderColor.Background.ToString());
             myconf.WriteConfig("SelectColor", btnSelColor.Background.ToString());
             myconf.WriteConfig("UnSelColor", btnUnSelColor.Background.ToString());
             myconf.WriteConfig("MaxTempColor", btnMaxColor.Background.ToString());
             myconf.WriteConfig("MinTempColor", btnMinColor.Background.ToString());

             // A checked box writes "True" and an unchecked one "False", which Convert.ToBoolean
             // in Window_Loaded_1 turns back into the check state.
             myconf.WriteConfig("Lock", chkLock.IsChecked.ToString());
             myconf.WriteConfig("ShowTemp", chkShowTemp.IsChecked.ToString());
             myconf.WriteConfig("ShowMaxTemp", chkShowMaxTemp.IsChecked.ToString());
             myconf.WriteConfig("ShowMinTemp", chkShowMinTemp.IsChecked.ToString());

        }

        private void cboSkin_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo index is passed on unchanged as the skin number, for example index 2 gives
            // UpdataSkin(2). An index of -1 does nothing.
            switch (cboSkin.SelectedIndex)
            {
                case 0:
                   App.UpdataSkin(0);
                    break;
                case 1:
                    App.UpdataSkin(1);
                    break;
                case 2:
                    App.UpdataSkin(2);
                    break;
            }
        }



    }
}
