/*
 * Interface with one method that takes a list of command-line strings and returns a bool.
 */
using System.Collections.Generic;

namespace DormeZa
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
