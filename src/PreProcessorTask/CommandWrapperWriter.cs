/*
 * Writes one partial class fragment per command, holding a <Name>Command property that builds a
 * new MethodCommand on each get.
 */
using System.Collections.Generic;
using System.IO;

namespace Melmedex.Core.CodeGeneration.PreProcessTask
{
    // Writes a <Method>Command property for each command, running the method through MethodCommand
    internal static class CommandWrapperWriter
    {
        public static void Write(List<CommandCodeReader.Details> commands, TextWriter writer, string src)
        {
            foreach (CommandCodeReader.Details command in commands)
            {
                // A typed parameter casts the command argument, giving Admit((Patient)p); with no
                // parameter the argument is ignored, giving Refresh().
                string arguments = command.ParameterType == "" ? "()" : "((" + command.ParameterType + ")p)";
                writer.WriteLine(@"namespace {0} {{ partial class {1} {{
    public System.Windows.Input.ICommand {2}Command {{ get {{ return new MethodCommand(p => {2}{3}); }} }}
}} }}", command.Namespace, command.ClassName, command.Name, arguments);
            }
        }
    }
}
