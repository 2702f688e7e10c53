/*
 * Writes a header naming the source, then one nested MethodCommand into each distinct partial
 * class that holds commands. MethodCommand is an ICommand whose CanExecute always returns true and
 * whose Execute calls the stored Action<object>. The properties from CommandWrapperWriter
 * construct it, so they compile only beside it.
 */
using System.Collections.Generic;
using System.IO;

namespace Melmedex.Core.CodeGeneration.PreProcessTask
{
    // Writes the ICommand class that the command properties of each class hand their method to
    internal static class CommandCodeWriter
    {
        public static void Write(List<CommandCodeReader.Details> commands, TextWriter writer, string src)
        {
            writer.WriteLine("// Generated from {0}", src);
            HashSet<string> written = new HashSet<string>();
            foreach (CommandCodeReader.Details command in commands)
            {
                // One MethodCommand a class
                if (written.Add(command.Namespace + "." + command.ClassName))
                {
                    // Doubled braces print as single braces; {0} and {1} take the namespace and
                    // the class.
                    writer.WriteLine(@"namespace {0} {{ partial class {1} {{
    class MethodCommand : System.Windows.Input.ICommand
    {{
        System.Action<object> _execute;
        public MethodCommand(System.Action<object> execute) {{ _execute = execute; }}
        public bool CanExecute(object parameter) {{ return true; }}
        public void Execute(object parameter) {{ _execute(parameter); }}
        public event System.EventHandler CanExecuteChanged {{ add {{ }} remove {{ }} }}
    }}
}} }}", command.Namespace, command.ClassName);
                }
            }
        }
    }
}
