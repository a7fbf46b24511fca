/*
 * Holds one ProReportMsg instance that the whole program shares through a static field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using System.IO.Ports;
using iTextSharp.text;
using iTextSharp.text.pdf;
using NPOI.HSSF.Record;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using IRImageView;
using IRColorView;
using IRMeterLibrary;
using System.Windows.Controls.Primitives;
using NPOI.SS.UserModel;

namespace TorreVex
{
    /// <summary>
    /// Created once, before the class is first used; the field is public and not readonly, so any
    /// code can replace or change the shared object.
    /// </summary>
    public static class Common { public static ProReportMsg CopyMsg = new ProReportMsg(); }

}
