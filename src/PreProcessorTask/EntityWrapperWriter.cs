/*
 * For each entity from EntityCodeReader, writes a partial class fragment with one get/set property
 * per field, in field order. Each property reads and writes its field by name, and all output goes
 * to the TextWriter given at construction.
 */
using System.Collections.Generic;
using System.IO;

namespace Melmedex.Core.CodeGeneration.PreProcessTask
{
    // Writes a property for each field of an entity, named after the field with its first letter in upper case
    internal class EntityWrapperWriter
    {
        private readonly TextWriter _writer;

        public EntityWrapperWriter(TextWriter writer)
        {
            _writer = writer;
        }

        public void WriteWrappers(List<EntityCodeReader.Details> entities)
        {
            foreach (EntityCodeReader.Details entity in entities)
            {
                _writer.WriteLine("namespace {0} {{ partial class {1} {{", entity.Namespace, entity.Name);
                foreach (KeyValuePair<string, string> field in entity.Fields)
                {
                    // Only the first character changes, so age becomes Age; the field type, held
                    // in Key, is used as written.
                    string property = char.ToUpperInvariant(field.Value[0]) + field.Value.Substring(1);
                    _writer.WriteLine("    public {0} {1} {{ get {{ return {2}; }} set {{ {2} = value; }} }}", field.Key, property, field.Value);
                }
                _writer.WriteLine("} }");
            }
        }
    }
}
