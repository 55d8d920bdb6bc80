using System;
using System.IO;
using System.Text;
using System.IO.Pipes;
using System.Linq;
using System.Security.Principal;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace RhinoDLR_Python
{
    /// <summary>
    /// Static entry points for the editor: completion lists for a typed space or dot, and help text
    /// for the name at the caret. All calls share one lazily created Intellisense and its script
    /// scope.
    /// </summary>
    public static class CodeComplete
    {
        // lazily initialized and runtime needs to be extracted (at least)
        // in the future when other kinds of intellisense is available (i.e. GoToDef)
        // the params may be bigger or class type will be put in its place
        static Intellisense g_intellisense;
        /// <summary>
        /// The scope is built on first use with whatever g_search_paths holds at that moment.
        /// Search paths passed in later calls are stored but never reach an Intellisense that
        /// already exists.
        /// </summary>
        static Intellisense Intellisense { get { return g_intellisense ?? (g_intellisense = new Intellisense(g_search_paths)); } }
        static string[] g_search_paths;

        #region intellisese

        #region autocomplete

        #region builtins_module_name_completiondata
        /// <summary>
        /// So, the import statement is all confusing. 
        /// Note that python doesn't search sys.path for module files to import.
        /// It only searches for FOLDERS. 
        /// module files have to be in the same folder as script that wants to 
        /// use the module.
        /// That's why python takes script folder, sys.paths & env variables 
        /// into consideration when asking for module names. 
        /// (the module can be a folder too, apparently)
        /// </summary>
        /// <returns></returns>
        static IList<CompletionData> ModuleNameCompletionData(string fileName)
        {
            // build builtin autocomplete list
            List<string> builtin_comletion_item_list = Intellisense.GetModuleList();
            // A null or empty module list gives null, and then no script files or folders are
            // offered either.
            if (builtin_comletion_item_list == null || builtin_comletion_item_list.Count < 1) return null;

            List<CompletionData> mod_autocomplete_list = new List<CompletionData>(builtin_comletion_item_list.Count);
            for (int i = 0; i < builtin_comletion_item_list.Count; i++)
            {
                string module_name = builtin_comletion_item_list[i];
                // the first letter decides the sorting
                var module_name_first_letter = module_name[0];
                // Type is the icon kind and also drives sorting. Names starting with an upper-case
                // letter get 2 and the rest get 10, so "Rhino" and "System" sort apart from "sys".
                int type = 10;
                if (char.IsUpper(module_name_first_letter)) // python src
                    type = 2;
                mod_autocomplete_list.Add(new CompletionData(module_name, type));
            }
            // so all variants of import gives the same list, because no one knows what the heck import really does
            if (fileName != null && fileName.EndsWith(".py", StringComparison.OrdinalIgnoreCase))
            {
                string script_folder = Path.GetDirectoryName(fileName);
                // A bare file name such as "a.py" has an empty directory. In that case the whole
                // list, builtins included, is dropped and null is returned.
                if (string.IsNullOrWhiteSpace(script_folder))
                    return null;

                // adding all .py's in editors scripts foler,
                // because, who cares if you can't import a folder?
                // you want to import a .py module anyway
                string[] py_files_in_script_folder = Directory.GetFiles(script_folder, "*.py");
                // A single hit is taken to be the script itself, so the loop runs only when there
                // is at least one other .py file.
                if (null != py_files_in_script_folder && py_files_in_script_folder.Length > 1) //we know its at least 1, we filter out myself
                {
                    for (int i = 0; i < py_files_in_script_folder.Length; i++) // add .py module names, like ExportUtils and ModelUtils
                    {
                        // The paths come from GetDirectoryName plus the file name, so this compare
                        // matches only when fileName is a full path spelled the same way, ignoring
                        // case.
                        if (py_files_in_script_folder[i].Equals(fileName, StringComparison.OrdinalIgnoreCase))
                            continue; // don't auto-complete on my own file name please
                        string onlyname = Path.GetFileNameWithoutExtension(py_files_in_script_folder[i]);
                        // Type 0 puts local modules and folders ahead of the builtins (2 and 10)
                        // when the list is sorted by kind.
                        mod_autocomplete_list.Add(new CompletionData(onlyname, 0));
                    }
                }
                // add all sub-folder names of current script. public_api, private_api, etc..
                string[] sub_folder_names = Directory.GetDirectories(script_folder);
                if (null != sub_folder_names)
                {
                    for (int i = 0; i < sub_folder_names.Length; i++)
                    {
                        // A separator at index 0 or no separator at all (-1) skips the entry. For
                        // "C:\s\lib" the index is 4 and the name is "lib".
                        int start_substring_from_here = sub_folder_names[i].LastIndexOf(Path.DirectorySeparatorChar);
                        if (0 < start_substring_from_here)
                        {
                            string dir_only_name = sub_folder_names[i].Substring(start_substring_from_here + 1);
                            mod_autocomplete_list.Add(new CompletionData(dir_only_name, 0));
                        }
                    }
                }
            }
            return mod_autocomplete_list;
        }
        #endregion

        #region module_completion_data
        /// <summary>
        /// Lists the public members of the named module for "from x import " and "import x."
        /// completion. Returns null for an empty name or a module with no members.
        /// </summary>
        static IList<CompletionData> ModuleItemCompletionData(string moduleName)
        {
            if (string.IsNullOrEmpty(moduleName)) return null;

            List<string> module_items = Intellisense.GetModuleItems(moduleName);

            // GetModuleItems returns null both when the import fails and when every member starts
            // with "_", so both cases show no list.
            if (module_items == null || module_items.Count < 1) return null; // looks like modulename is bogus. return empty list.

            // OK! we have the module contents. Now create list for intellisense auto-complete window
            List<CompletionData> autocomplete_list = new List<CompletionData>(module_items.Count);
            for (int i = 0; i < module_items.Count; i++)
            {
                string item_name = module_items[i];
                autocomplete_list.Add(new CompletionData(item_name, 10));
            }
            return autocomplete_list;
        }
        #endregion //  module_completion_data

        #region dot_completion_data
        /// <summary>
        /// This function serves two purposes, 
        /// first: alias handling
        /// second, and more importantly, finding all the member properties and attributes of an object
        /// </summary>
        /// <param name="caretLine">The portion of the line that is beneath the caret, without the ending dot</param>
        /// <returns></returns>
        static IList<CompletionData> DotCompletionData(IList<string> linesString, string caretLine, string fileName = null)
        {
            // Only lines starting at column 0 with import, from or clr are replayed before
            // evaluation. Indented imports and assignments are not included, so local variables
            // cannot be resolved.
            var evalLines = from s in linesString
                            where s.StartsWith("import", StringComparison.Ordinal) ||
                                  s.StartsWith("from", StringComparison.Ordinal) ||
                                  s.StartsWith("clr", StringComparison.Ordinal)
                            select s;
            var builder = new StringBuilder();
            foreach (var s in evalLines) builder.AppendLine(s);

            if (string.IsNullOrEmpty(caretLine)) return null;

            // Takes the trailing dotted name from the caret text, e.g. "x = rs.foo" gives
            // "rs.foo". The caller already removed the final dot, so the match cannot end on one.
            Match match = Regex.Match(caretLine, "[\\w.]*[^.]+$");
            if (!match.Success) return null;

            string evalItem = match.Value;

            List<string> names;
            List<int> images;
            bool eval = Intellisense.Evaluate(fileName, builder.ToString(), evalItem, out names, out images);
            if (!eval) return null;

            IList<CompletionData> members_completion_data = null;
            // Names and images are paired by index. If their counts differ, nothing is shown
            // rather than mismatched icons.
            if (names.Count > 0 && names.Count == images.Count)
            {
                List<CompletionData> autocomplete_list = new List<CompletionData>(names.Count);
                for (int i = 0; i < names.Count; i++)
                {
                    string item_name = names[i];
                    autocomplete_list.Add(new CompletionData(item_name, images[i]));
                }
                members_completion_data = autocomplete_list;
            }
            return members_completion_data;
        }
        #endregion //dot_completion_data

        /// <summary>
        /// Top-level function. Returns autocomplete list
        /// </summary>
        /// <returns></returns>
        public static IList<CompletionData> GetCompletionData(string[] searchPaths, IList<string> linesBeforeAndIncludingCaret, int caretColumn, string fileName)
        {
            // caretColumn is only checked to be at least 2. The character used as the trigger is
            // always the last character of the last line, not the one at caretColumn.
            if (linesBeforeAndIncludingCaret == null ||
                linesBeforeAndIncludingCaret.Count == 0 ||
                caretColumn < 2)
                return null;

            var line = linesBeforeAndIncludingCaret.Last();
            // An empty last line makes Last() throw here. Only the list itself is checked for
            // emptiness.
            var text = line.Last();
            var linesStringBeforeCaretLine = linesBeforeAndIncludingCaret.Take(linesBeforeAndIncludingCaret.Count() - 1).ToList();

            return GetCompletionData(searchPaths, line, linesStringBeforeCaretLine, text.ToString(), fileName);
        }

        /// <summary>
        /// Top-level function. Returns autocomplete list
        /// </summary>
        /// <returns></returns>
        public static IList<CompletionData> GetCompletionData(string[] searchPaths, string lineStringBeforeCaret, IList<string> linesStringBeforeCaretLine, string text, string fileName)
        {
            // This is stored before the trigger check, so it is set even when no list is built. It
            // only affects the Intellisense if that is created later.
            g_search_paths = searchPaths;
            // Only a space or a dot produces a list. The "(" case in the switch below is never
            // reached because of this check.
            if (text != " " && text != ".") return null;
            if (lineStringBeforeCaret == null) return null;

            IList<CompletionData> autocomplete_list = null;

            switch (text)
            {
                case " ":
                    {
                        // Matches "import a, b," (after a comma in an import list), "import " and
                        // "from ". All three give the same module name list.
                        Match m = Regex.Match(lineStringBeforeCaret, @"^import\s+(?<modules>[\w][\w-. ,]*),|^import\s+$|^from\s$");
                        if (m.Success)
                        {
                            autocomplete_list = ModuleNameCompletionData(fileName);
                        }
                        else
                        {
                            // Matches "from mod import " and "from mod import a, ". The captured
                            // module name has its trailing spaces trimmed by the \s+ that follows
                            // it.
                            m = Regex.Match(lineStringBeforeCaret, @"^from\s+(?<module>[\w][\w-. ]*)\s+import(\s*|\s[\w]*[,]\s*)$");
                            if (m.Success)
                            {
                                autocomplete_list = ModuleItemCompletionData(m.Groups["module"].Value);
                            }
                        }
                    }
                    break;

                case ".":
                    {
                        //match import <one_module_name> + 1("." + one_module_name) and ending with <dot>
                        Match m = Regex.Match(lineStringBeforeCaret, @"^(import|from)\s(?<module>[\w.]*)[.]$");
                        if (m.Success)
                        {
                            autocomplete_list = ModuleItemCompletionData(m.Groups["module"].Value);
                        }
                        else
                        {
                            //match something that ends with a dot
                            m = Regex.Match(lineStringBeforeCaret, @"(?<caret_line_without_ending_dot>[a-zA-Z][\w.]*)[.]$");
                            if (m.Success)
                            {
                                autocomplete_list = DotCompletionData(linesStringBeforeCaretLine, m.Groups["caret_line_without_ending_dot"].Value, fileName);
                            }
                        }
                    }
                    break;

                case "(":
                    break;
            }

            return autocomplete_list;
        }
        #endregion

        #endregion

        /// <summary>
        /// Returns current method doc. Or NULL. for given intellisens.traceback_lines list.
        /// </summary>
        /// <returns></returns>
        public static string GetDocString(string[] searchPaths, IList<string> linesBeforeAndIncludingCaret, int caretColumn)
        {
            // As with completion, these paths only take effect if the shared Intellisense has not
            // been created yet.
            g_search_paths = searchPaths;

            var lines_string_before_caret_line = linesBeforeAndIncludingCaret;
            // Last() throws on an empty list, and a null list fails the same way. Only the last
            // line itself is checked for null or empty.
            var lastline = linesBeforeAndIncludingCaret.Last();

            if (string.IsNullOrEmpty(lastline)) return null; // This is done in several places.

            //match{\s$}  whitespace at end of line
            //match{^\s*#.*$} comment to check
            //match{"[^"]*"$|'[^']*'$} // is inside quotes
            string pattern = @"\s$|^\s*#.*$|""[^""]*""$|'[^']*'$";
            // No help is looked up when the line ends in whitespace, is a comment, or ends inside
            // a closed quoted string.
            if (Regex.IsMatch(lastline, pattern)) return null;
            //match{^\s*def} used to include it above, but in some cases i 
            // wanted signature help for def and in others comething else
            pattern = @"^\s*def";
            if (Regex.IsMatch(lastline, pattern)) return null;

            #region tokenizing
            //match{\(|\)|\[|\]|\{|\}|@|,|:|\.|`|=|;|\+|-|\*|/|%|&|\||\^|>|<|\s} // all tokens. except underscore _
            string pattern_match_tokens = @"\(|\)|\[|\]|\{|\}|@|,|:|\.|`|=|;|\+|-|\*|/|%|&|\||\^|>|<|\s";
            // The capture group keeps the separators in the Split result. For "rs.AddPoint" the
            // last element is "AddPoint", and a line ending in a separator gives "".
            string last_typed_token = (Regex.Split(lastline, "(" + pattern_match_tokens + ")")).LastOrDefault(); // returns the last part of text that does not contain tokens in the match sequence
            #endregion

            string doc = null;

            //also the next token should start with a letter.                    
            if (!string.IsNullOrEmpty(last_typed_token) && char.IsLetter(last_typed_token[0]))
            {
                // Collects the import lines, indented ones included, joined by "\n". With no
                // import lines this gives an empty string instead of Aggregate throwing.
                string statements = lines_string_before_caret_line.Where(ln => Regex.IsMatch(ln, @"(?i)(^\s*import|^\s*from.*import)"))
                                     .DefaultIfEmpty(string.Empty)
                                     .Aggregate((curr, next) => curr + "\n" + next);
                // Uses the same separator set with the dot removed, so the dotted tail is kept: "p
                // = rs.AddPoint" gives "rs.AddPoint" for help().
                string eval_item = Regex.Match((lines_string_before_caret_line).LastOrDefault(), String.Format(@"[^{0}]*$", pattern_match_tokens.Replace(@"|\.", string.Empty))).Value;

                // "if" and "while" are excluded so that help is not requested for a keyword typed
                // at the caret.
                if (eval_item != "if" && eval_item != "while")
                    doc = Intellisense.EvaluateHelp(statements, eval_item);
            }

            return doc;
        }
    }
}
