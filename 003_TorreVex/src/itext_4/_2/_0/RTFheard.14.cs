using System.Windows.Threading;

namespace itext_4._2._0
{
    partial class RTFheard
    {
    }
}
