/*
 * Lets the user edit a report's header fields (company, customer, measurement and report data) and
 * pick a JPEG logo. A right-click menu copies all seventeen field values into the shared
 * Common.CopyMsg and pastes them back, so values can move between page instances. Pressing Enter
 * in a field moves keyboard focus to the next control. Clear blanks only some of the fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace TorreVex
{
    /// <summary>
    /// Interaction logic for reportPage.xaml
    /// </summary>
    public partial class reportPage : Page
    {
        public bool isFirstOpen = true;
        public reportPage()
        {
            InitializeComponent();
            
        }
              
        private void txtData1_MouseDoubleClick_1(object sender, MouseButtonEventArgs e)
        {
            // A label cannot take focus unless it is focusable, so the flag is switched on just
            // long enough for Focus() to pull keyboard focus off txtData1. It is switched off
            // again so that tabbing never lands on the label.
            lbl1.Focusable = true;
            lbl1.Focus();
            lbl1.Focusable = false;
        }

        private void txtData1_KeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                // Return acts like Tab: focus moves to the next element in tab order, starting
                // from whichever element holds keyboard focus now.
                if (e.Key == Key.Return)
                {
                    // Creating a FocusNavigationDirection object and setting it to a 
                    // local field that contains the direction selected. 
                    FocusNavigationDirection focusDirection = FocusNavigationDirection.Next;

                    // MoveFocus takes a TraveralReqest as its argument. 
                    TraversalRequest request = new TraversalRequest(focusDirection);

                    // Gets the element with keyboard focus. 
                    UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;

                    // Change keyboard focus. 
                    if (elementWithFocus != null)
                    {
                        elementWithFocus.MoveFocus(request);
                    }
                    // Marking the key as handled stops the Return from being processed further
                    // once focus has moved.
                    e.Handled = true;
                }
                
                
            }
            catch (Exception ex)
            {
            }
        }

        private void btnLogo_Click_1(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
            // The filter allows only files ending in .jpg.
            fd.Filter = "*.jpg|*.jpg";
            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog returns a full path, which is used directly as an absolute Uri to
                // load the image.
                ImgLogo.Source = new BitmapImage(new Uri(fd.FileName));
            }
        }
       /// <summary>
       /// Blanks the company fields, the customer fields, txtData1, txtData3, the comment and the
       /// measure box. txtData2 and txtData4 through txtData6 keep their text.
       /// </summary>
       public  void Clear()
        {
            txtCom1.Text = "";
            txtCom2.Text = ""; 
            txtCom3.Text = ""; 
            txtCom4.Text = ""; 
            txtCom5.Text = "";

            txtCus1.Text = ""; 
            txtCus2.Text = ""; 
            txtCus3.Text = ""; 
            txtCus4.Text = ""; 
            txtCus5.Text = ""; 
            txtCus6.Text = "";

            txtData1.Text = "";
            txtData3.Text = "";

            txtComment.Text = "";
            txtMeasure.Text = "";

        }
        private void Grid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
           // FindResource throws if no resource named cmButton is reachable from this page.
           // Setting IsOpen shows the menu at the right-click.
           ContextMenu menu  = this.FindResource("cmButton") as ContextMenu;
           menu.IsOpen = true;
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // A new ProReportMsg is made on each copy, so a copy replaces all earlier copied
            // values instead of merging with them.
            Common.CopyMsg = new ProReportMsg();

            Common.CopyMsg.ProjectName = txtData1.Text;
            Common.CopyMsg.MeasurementDate = txtData2.Text;
            Common.CopyMsg.ReportDate = txtData3.Text;
            Common.CopyMsg.Model = txtData4.Text;
            Common.CopyMsg.SerialNum = txtData5.Text;
            Common.CopyMsg.Manufacturer = txtData6.Text; 
            Common.CopyMsg.CusName = txtCus1.Text; 
            Common.CopyMsg.CusAddress = txtCus2.Text; 
            Common.CopyMsg.CusCity = txtCus3.Text; 
            Common.CopyMsg.MeasureName = txtCus4.Text; 
            Common.CopyMsg.MeasureAddress = txtCus5.Text; 
            Common.CopyMsg.MeasureCity = txtCus6.Text; 
            Common.CopyMsg.CompanyName = txtCom1.Text; 
            Common.CopyMsg.CompanyAddress = txtCom2.Text; 
            Common.CopyMsg.CompanyCity = txtCom3.Text; 
            Common.CopyMsg.CompanyTel = txtCom4.Text; 
            Common.CopyMsg.CompanyEMial = txtCom5.Text;

        }

        /// <summary>
        /// Paste overwrites every field from Common.CopyMsg, including the txtData fields that
        /// Clear leaves alone. It uses whatever object the latest copy stored, which may come from
        /// another page instance.
        /// </summary>
        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            txtData1.Text = Common.CopyMsg.ProjectName; 
            txtData2.Text = Common.CopyMsg.MeasurementDate; 
            txtData3.Text = Common.CopyMsg.ReportDate; 
            txtData4.Text = Common.CopyMsg.Model; 
            txtData5.Text = Common.CopyMsg.SerialNum; 
            txtData6.Text = Common.CopyMsg.Manufacturer;
            txtCus1.Text = Common.CopyMsg.CusName; 
            txtCus2.Text = Common.CopyMsg.CusAddress;
            txtCus3.Text = Common.CopyMsg.CusCity; 
            txtCus4.Text = Common.CopyMsg.MeasureName; 
            txtCus5.Text = Common.CopyMsg.MeasureAddress; 
            txtCus6.Text = Common.CopyMsg.MeasureCity;
            txtCom1.Text = Common.CopyMsg.CompanyName; 
            txtCom2.Text = Common.CopyMsg.CompanyAddress; 
            txtCom3.Text = Common.CopyMsg.CompanyCity; 
            txtCom4.Text = Common.CopyMsg.CompanyTel; 
            txtCom5.Text = Common.CopyMsg.CompanyEMial; 

        }

    }
}
