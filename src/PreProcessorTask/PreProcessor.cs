/*
 * Generates C# wrapper files from source files that declare commands or data entities, and
 * rebuilds them only when they are out of date. CreateOrUpdateFiles wraps the supplied logger
 * object, then reads each existing source twice: once for commands and once for entities. For each
 * kind that yields results, it asks NeedToGenerate whether the target is stale before writing it.
 * Every target that has results is returned, whether or not it was rewritten, so the caller gets
 * the complete list of generated files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Melmedex.Core.CodeGeneration.PreProcessTask
{
    public sealed class PreProcessor
    {
        /// <summary>
        /// Timestamps are compared in UTC. A missing target triggers generation before the source
        /// is checked, and an unchanged target is kept only if it is newer than both the generator
        /// assembly and the source.
        /// </summary>
        private bool NeedToGenerate(string target, string src, DateTime assemblyLastWrite, Logger log)
        {
            if (!File.Exists(target))
            {
                log.LogDebug("Generating {0}", target);
                return true; // Target doesn't exist
            }
            if (!File.Exists(src))
            {
                return false; // We can't generate if the source doesn't exist
            }
            DateTime targetLastWrite = File.GetLastWriteTimeUtc(target);
            if (assemblyLastWrite > targetLastWrite)
            {
                log.LogDebug("Regenerating {0}: code generator assembly updated", target);
                return true; // Code generator assembly has been updated
            }
            if (File.GetLastWriteTimeUtc(src) > targetLastWrite)
            {
                log.LogDebug("Regenerating {0}: source file {1} updated", target, src);
                return true; // Source file has been updated
            }
            return false;
        }

        public List<string> CreateOrUpdateFiles(string className, List<string> inputSourceList, string platformOutputDir, Object loggerObj)
        {
            Logger log = new Logger(loggerObj);
            List<string> returnSourceList = new List<string>();
            // Using the generator assembly's own write time means rebuilding the generator marks
            // every existing output as stale.
            DateTime assemblyLastWrite = File.GetLastWriteTimeUtc(Assembly.GetExecutingAssembly().Location);
            int filesConsidered = 0;
            int filesRegenerated = 0;
            foreach (string src in inputSourceList)
            {
                // Drops the last three characters and flattens path separators, so "Foo/Bar.cs"
                // becomes "Foo_Bar" and all outputs can sit in one directory without subfolders.
                string baseFileName = src.Substring(0, src.Length - 3).Replace('\\', '_').Replace('/', '_');
                if (File.Exists(src))
                {
                    // Check for commands
                    CommandCodeReader cmdReader = new CommandCodeReader();
                    // Each reader opens its own StreamReader, so both scans start at the beginning
                    // of the file.
                    using (StreamReader fs = new StreamReader(src))
                        cmdReader.ReadCode(fs);
                    List<CommandCodeReader.Details> commands = cmdReader.Result;
                    if (commands != null && commands.Count > 0)
                    {
                        string target = platformOutputDir + "/" + baseFileName + ".Command.cs";
                        string fullPath = Path.GetFullPath(platformOutputDir) + Path.DirectorySeparatorChar + baseFileName + ".Command.cs";
                        // Keep the full path within the Windows path length limit
                        if (fullPath.Length > 257 && Environment.OSVersion.Platform != PlatformID.Unix)
                        {
                            // The base name is shortened by the overflow amount. For example, a
                            // full path of 270 characters loses 13 characters of base name, which
                            // brings it back to 257.
                            target = platformOutputDir + "/" + baseFileName.Substring(0, baseFileName.Length - (fullPath.Length - 257)) + ".Command.cs";
                        }
                        if (NeedToGenerate(target, src, assemblyLastWrite, log))
                        {
                            log.LogDebug("Updating {0} from {1}",target, src);
                            // Output file wrappers
                            using (TextWriter writer = new StreamWriter(target))
                            {
                                // Both writers share one TextWriter, so the command code and its
                                // wrappers end up in a single file, with the code written first.
                                CommandCodeWriter.Write(commands, writer, src);
                                CommandWrapperWriter.Write(commands, writer, src);
                            }
                            filesRegenerated++;
                        }
                        // Added even when nothing was regenerated, because the existing file still
                        // has to be compiled.
                        returnSourceList.Add(target);
                        filesConsidered++;
                    }


                    // Check for entities
                    EntityCodeReader dataReader = new EntityCodeReader();
                    using (StreamReader fs = new StreamReader(src))
                        dataReader.ReadCode(fs);
                    List<EntityCodeReader.Details> dataEntities = dataReader.Result;

                    // Only write out new files if we found entities in the source file
                    if (dataEntities != null && dataEntities.Count > 0)
                    {
                        string target = platformOutputDir + "/" + baseFileName + ".DataModel.cs";
                        if (NeedToGenerate(target, src, assemblyLastWrite, log))
                        {
                            log.LogDebug("Updating {0} from {1}", target, src);

                            using (TextWriter writer = new StreamWriter(target))
                                new EntityWrapperWriter(writer).WriteWrappers(dataEntities);
                            filesRegenerated++;
                        }
                        returnSourceList.Add(target);
                        filesConsidered++;
                    }
                }
            }
            // The counts are per target, not per source, so a source that has both commands and
            // entities counts twice.
            log.LogInfo("Updated {0}/{1} command and data model files",filesRegenerated,filesConsidered);
            return returnSourceList;
        }
    }
}
