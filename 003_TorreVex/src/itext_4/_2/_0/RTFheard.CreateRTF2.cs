/*
 * Writes an RTF report with iTextSharp's RtfWriter2 to Templates.Savepath, made of a cover page, a
 * base-information section, a per-image section fed by dic and comment, and an analysis page.
 * After the visible content, it packs the template, company, customer, equipment and per-image
 * data into one Base64 string and stores it as the document subject. The progress form is closed
 * and the document closed on both the success path and the exception path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.rtf;
using iTextSharp.text.rtf.headerfooter;
using iTextSharp.text.rtf.document;
using iTextSharp.text.rtf.table;
using iTextSharp.text.rtf.text;
using iTextSharp.text.xml;
using System.Windows.Forms;
using System.Drawing;

namespace itext_4._2._0
{
    partial class RTFheard
    {
        public void CreateRTF2(Dictionary<string, RmaImage> dic, Dictionary<string, string> comment)
        {
            Document document = new Document(iTextSharp.text.PageSize.A4, 50f, 50f, 50f, 50f);
            #region word
            try
            {
                frmRMA.pro.Invoke(new Action(
                    () =>
                    {
                        // The progress form is touched only through Invoke, which runs the change
                        // on the thread that owns it.
                        frmRMA.pro.progressBar1.Maximum = 200;
                    }));
                baseFont = LoadBaseFont();
                // FileMode.Create replaces any file already at the save path; the writer has to be
                // attached before document.Open.
                RtfWriter2 instance = RtfWriter2.GetInstance(document, new FileStream(Templates.Savepath, FileMode.Create));

                RtfDocumentSettings drs = instance.GetDocumentSettings();
                drs.SetDataCacheStyle(1);
                // Header and footer are assigned before Open so they are in place from the first
                // page.
                RtfHeaderFooterGroup header = CreateRTFHeard();
                document.Header = header;
                document.Footer = Foot();
                document.Open();
                // Order is fixed: cover, page break, base info and the per-image section on one
                // run of pages, then a page break before the analysis.
                cover(document);
                document.NewPage();
                RTFBaseInfomation(document);
                RTFfast(document, dic, comment);
                document.NewPage();
                RTFanalysis(document, dic);

                string subject = "";
                string header2 = "";
                string temBar = "";
                string userbar = "";
                string EquipmentInfo = "";
                if (Templates.Logo != null)
                {
                    System.Drawing.Image image = Templates.Logo;
                    // The logo travels as Base64 text of its image bytes; with no logo the field
                    // stays empty.
                    header2 = System.Convert.ToBase64String(Templates.ImageToBytes(image));
                }
                string imageStr = "";
                // Builds one record per image in dic order; an image with no comment entry gets an
                // empty comment, e.g. "irPath=a.irg,visiblePath=,comment=;".
                foreach (var item in dic.Values)
                {
                    if (comment.ContainsKey(item.IRImagePath))
                    {
                        imageStr += string.Format("irPath={0},visiblePath={1},comment={2};", item.IRImagePath, item.VisibleImagePath, comment[item.IRImagePath]);
                    }
                    else
                    {
                        imageStr += string.Format("irPath={0},visiblePath={1},comment={2};", item.IRImagePath, item.VisibleImagePath, "");
                    }
                }
                // Base64-encoding the list leaves no raw ';' or ',' in it, so it sits as one field
                // of the ';'-separated subject below.
                imageStr = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(imageStr));
                temBar = @"ComName:{0};ComTel:{1};ComEmail:{2};ComCity:{3};ComAddress:{4};ComOperator:{5}";
                temBar = string.Format(temBar, Templates.CompanyName, Templates.CompanyTel, Templates.CompanyEMial,
                                       Templates.CompanyCity, Templates.CompanyAddress, Templates.CompanyOperator);
                userbar = @"CusName:{0};CusCity:{1};CusAddress:{2};CusEmail:{3};CusFax:{4};CusTel:{5}";
                userbar = string.Format(userbar, Templates.CusName, Templates.CusCity, Templates.CusAddress, Templates.CusEMial,
                    Templates.CusFax, Templates.CusTel);
                EquipmentInfo = @"Manufacturer:{0};Model:{1};SerialNum:{2}";
                EquipmentInfo = string.Format(EquipmentInfo, Templates.Manufacturer, Templates.Model, Templates.SerialNum);

                subject = @"Type:{0};Title:{1};Font:{2};Logo:{3};{4};{5};{6};{7}";
                // Field order is Type, Title, Font, Logo, then the company, customer and equipment
                // blocks and finally the encoded image list.
                subject = string.Format(subject, Templates.type, Templates.ProjectName, Templates.fontName, header2, temBar, userbar, EquipmentInfo, imageStr);
                // The whole subject is Base64-encoded again and wrapped in '<' and '>'.
                subject = "<" + System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(subject)) + ">";
                document.AddSubject(subject);
                frmRMA.pro.Invoke(new Action(
                    () =>
                    {
                        // The progress form is closed before document.Close writes out the file.
                        frmRMA.pro.Close();
                    }));
                document.Close();
            }
            catch (Exception x)
            {
                frmRMA.pro.Invoke(new Action(
                    () =>
                    {
                        frmRMA.pro.Close();
                    }));
                // On failure the document is still closed so the file stream is released, and only
                // the exception message is shown to the user.
                document.Close();
                MessageBox.Show(x.Message);
            }
            #endregion
        }
    }
}
