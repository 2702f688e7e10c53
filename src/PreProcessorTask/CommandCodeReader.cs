/*
 * Scans source text with regular expressions and records, for each [Command] marker before a
 * method, the method name, its single parameter type, and the namespace and class declared last
 * before the marker. Enclosing also serves the entity reader.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Melmedex.Core.CodeGeneration.PreProcessTask
{
    // Finds the methods marked [Command]
    internal class CommandCodeReader
    {
        internal class Details
        {
            public string Namespace;
            public string ClassName;
            public string Name;
            public string ParameterType; // empty for a method without a parameter
        }

        /// <summary>
        /// Group 1 is the method name. Group 2 is the type of the optional single parameter, empty
        /// when there is none, as in Refresh(). A method with two parameters never matches.
        /// </summary>
        private static readonly Regex CommandMethod = new Regex(@"\[Command\]\s*(?:[\w<>\[\],.?]+\s+)*?(\w+)\s*\(\s*(?:([\w<>\[\],.?]+)\s+\w+\s*)?\)");

        public List<Details> Result = new List<Details>();

        public void ReadCode(TextReader reader)
        {
            string code = reader.ReadToEnd();
            foreach (Match m in CommandMethod.Matches(code))
            {
                Details command = new Details();
                command.Namespace = Enclosing(code, "namespace", m.Index);
                command.ClassName = Enclosing(code, "class", m.Index);
                command.Name = m.Groups[1].Value;
                command.ParameterType = m.Groups[2].Value;
                Result.Add(command);
            }
        }

        // The last namespace or class declared before the position is taken as the one that holds it
        internal static string Enclosing(string code, string keyword, int position)
        {
            // For a marker after 'namespace N { partial class W {', the keyword class gives W;
            // with no match the result is null.
            MatchCollection matches = Regex.Matches(code.Substring(0, position), @"\b" + keyword + @"\s+([\w.]+)");
            return matches.Count > 0 ? matches[matches.Count - 1].Groups[1].Value : null;
        }
    }
}
