using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Melmedex.Core.CodeGeneration.PreProcessTask
{
    // Finds the classes marked [Entity] and the fields declared directly in their bodies
    internal class EntityCodeReader
    {
        internal class Details
        {
            public string Namespace;
            public string Name;
            public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>(); // type, name
        }

        /// <summary>
        /// The match ends at the class's opening brace, so the body read below starts inside it.
        /// </summary>
        private static readonly Regex EntityClass = new Regex(@"\[Entity\]\s*(?:\w+\s+)*?class\s+(\w+)[^{]*\{");
        private static readonly Regex Block = new Regex(@"\{[^{}]*\}");
        /// <summary>
        /// A field starts at the body start, after a ; or after a folded block. It ends in ; with
        /// an optional initializer, but =&gt; is excluded. A method folded to "int Twice() ~" has
        /// no ; after its name, so it never matches.
        /// </summary>
        private static readonly Regex Field = new Regex(@"(?<=^|[;~])\s*(?:\w+\s+)*?([\w<>\[\],.?]+)\s+(\w+)\s*(?:=(?!>)[^;]*)?;");

        public List<Details> Result = new List<Details>();

        public void ReadCode(TextReader reader)
        {
            string code = reader.ReadToEnd();
            foreach (Match m in EntityClass.Matches(code))
            {
                Details entity = new Details();
                entity.Namespace = CommandCodeReader.Enclosing(code, "namespace", m.Index);
                entity.Name = m.Groups[1].Value;
                // Fold the nested blocks to ~, so the first } left closes the class and a field is a declaration ending in ;
                string body = code.Substring(m.Index + m.Length);
                // Each pass folds only the innermost blocks. For example, "{ if { } }" becomes "{
                // if ~ }" and then "~".
                while (Block.IsMatch(body))
                {
                    body = Block.Replace(body, "~");
                }
                foreach (Match field in Field.Matches(body.Split('}')[0]))
                {
                    entity.Fields.Add(new KeyValuePair<string, string>(field.Groups[1].Value, field.Groups[2].Value));
                }
                Result.Add(entity);
            }
        }
    }
}
