/*
 * Evaluates infix expressions over GH_Variant values in two stages. SolveSymbols turns the text
 * into a queue of classified tokens, using a small state table keyed by a character lookup string.
 * The LevelN methods then consume a copy of that queue by recursive descent, one method per
 * precedence level, and apply operators through Eval_Operator and the Op_ methods. Tokens can be
 * cached once with CacheSymbols and evaluated repeatedly against the variable table, which callers
 * fill through AddVariable and which Resolve_Variable consults before the built-in constants.
 * Functions come from a static table built once by reflection and shared by every parser instance,
 * and ThrowExceptions decides whether errors raised while evaluating a queue propagate or become
 * an empty variant.
 */
using Eto.Forms;
using Grasshopper.GUI;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Grasshopper.Kernel.Expressions
{
    /// <summary>
    /// GH_ExpressionParser implements a full infix parser.
    /// This class contains most syntax checking magic and exception throwing.
    /// </summary>
    public class GH_ExpressionParser
    {
        /// <summary>
        /// State-transition table used by SolveSymbols: the row is the current lexer state minus
        /// one (states run 1 to 7) and the column is the character class minus one, as computed
        /// from m_operator_lut. State 1 is idle, 2 means a name is open, and 3, 5, 6 and 7 make the
        /// switch in SolveSymbols emit a token.
        /// </summary>
        private byte[,] m_state;
        /// <summary>
        /// Character lookup string whose index decides the column in SolveSymbols: column = index +
        /// 3, so tab, space and '.' land on columns 3, 4 and 5, while '(', ')' and every appended
        /// operator symbol land beyond 5 and are folded into column 7. The order of the fixed
        /// prefix is tied to m_state.
        /// </summary>
        private string m_operator_lut;
        /// <summary>
        /// Static, so one table serves every parser instance; keys are upper-invariant function
        /// names, which is why IsFunction and Calc_Func uppercase their argument before looking it
        /// up. Filled once by Init_Functions.
        /// </summary>
        private static SortedList<string, IGH_ParserFunction> m_functions;
        /// <summary>
        /// Per-instance operator table. A symbol may appear at more than one precedence level ('+'
        /// and '-' are binary at Level1 and unary at Level4), so IsOperator filters by level as
        /// well as by symbol.
        /// </summary>
        private List<GH_ParserOperator> m_operators = new List<GH_ParserOperator>();
        /// <summary>
        /// Keyed through OrdinalIgnoreCaseComparer, so a variable added as "X" replaces an earlier
        /// "x" and Resolve_Variable finds it under either case.
        /// </summary>
        private SortedDictionary<string, GH_Variant> m_variables = new SortedDictionary<string, GH_Variant>(new OrdinalIgnoreCaseComparer());
        /// <summary>
        /// Token cache filled by CacheSymbols and read by Evaluate(); null until cached or after
        /// ClearSymbols. Evaluation works on a copy, so the same cache can be evaluated again after
        /// variables change.
        /// </summary>
        private Queue<GH_ParserSymbol> m_symbols;
        /// <summary>
        /// When false, Evaluate(Queue) catches any exception and returns an empty GH_Variant
        /// instead.
        /// </summary>
        private bool m_throwexceptions = true;

        #region Construction / Destruction

        /// <summary>
        /// Initializes this parser.
        /// </summary>
        public GH_ExpressionParser()
        {
            // Init_Operators has to run before Init_OperatorLUT, because the lookup string is
            // built from the operator list. Init_Functions only touches the static table and
            // returns at once once the first parser has filled it.
            Init_Functions();
            Init_Operators();
            Init_FSMachine();
            Init_OperatorLUT();
        }

        /// <summary>
        /// Initializes this parser. 
        /// </summary>
        /// <param name="bThrowExceptions">If set to true, exceptions will be thrown for syntax or calculation errors.</param>
        public GH_ExpressionParser(bool bThrowExceptions)
          : this()
        {
            m_throwexceptions = bThrowExceptions;
        }

        /// <summary>
        /// Clears all variable definitions.
        /// </summary>
        public void ClearVariables()
        {
            m_variables.Clear();
        }

        /// <summary>
        /// Clears any symbol caches.
        /// </summary>
        public void ClearSymbols()
        {
            // After this, Evaluate() without arguments has no queue to copy and fails until
            // CacheSymbols runs again; when ThrowExceptions is false that failure comes back as an
            // empty variant.
            m_symbols = null;
        }

        /// <summary>
        /// Initializes a list of global functions.
        /// </summary>
        private void Init_Functions()
        {
            // Only create globals once.
            // By using this table, we save instantiation and enumeration time for every parser created.
            if (m_functions != null) return;

            // Every concrete class in the scanned assembly that implements IGH_ParserFunction is
            // created through its parameterless constructor and registered under its
            // upper-invariant Name.
            m_functions = new SortedList<string, IGH_ParserFunction>();
            // GetCallingAssembly is evaluated inside Init_Functions, so the scan covers the
            // assembly of its caller, the parser constructor.
            Type[] lTypes = Assembly.GetCallingAssembly().GetTypes();

            foreach (Type ztype in lTypes)
            {
                if (!ztype.IsClass) continue;
                if (ztype.IsAbstract) continue;

                if (typeof(IGH_ParserFunction).IsAssignableFrom(ztype))
                {
                    IGH_ParserFunction zFunc = (IGH_ParserFunction)Activator.CreateInstance(ztype);
                    // SortedList.Add throws ArgumentException when two function classes have names
                    // that differ only in case, because both map to the same uppercased key.
                    m_functions.Add(zFunc.Name.ToUpperInvariant(), zFunc);
                }
            }

        }

        /// <summary>
        /// Initializes the operator list.
        /// </summary>
        private void Init_Operators()
        {
            // Clearing first keeps the list from doubling if the operators are initialised again.
            m_operators.Clear();

            // Level 1 - Lowest Operators
            // The idea is that an expression is a sequence of 1 or more operators and operands 
            m_operators.Add(new GH_ParserOperator("Subtract", '-', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Negate a number or vector"));             // Works 
            m_operators.Add(new GH_ParserOperator("Add", '+', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Enforce a number of vector"));                  // Works 
            m_operators.Add(new GH_ParserOperator("Distance", '↔', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Euclidean distance between two values"));      // Works 
            m_operators.Add(new GH_ParserOperator("And", 'Λ', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Boolean conjunction"));                         // Works 
            m_operators.Add(new GH_ParserOperator("Or", '|', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Boolean disjunction"));                          // Works 
            m_operators.Add(new GH_ParserOperator("Xor", '¿', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Boolean exclusive disjunction"));                // Works 
            m_operators.Add(new GH_ParserOperator("&", '&', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Concatenation"));                                 // Works 
            m_operators.Add(new GH_ParserOperator("=", '=', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Test for equality"));                              // Works 
            m_operators.Add(new GH_ParserOperator("≠", '≠', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Test for inequality"));                            // Works 
            m_operators.Add(new GH_ParserOperator("≈", '≈', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Test for near equality"));                          // Works 
            m_operators.Add(new GH_ParserOperator("<", '<', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Is smaller than"));                               // Works 
            m_operators.Add(new GH_ParserOperator(">", '>', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Is larger than"));                                // Works 
            m_operators.Add(new GH_ParserOperator("≤", '≤', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Is smaller than or equal to"));                   // Works 
            m_operators.Add(new GH_ParserOperator("≥", '≥', GH_ParserPrecedence.Level1, GH_OperatorType.Binary, "Is larger than or equal to"));                   // Works 

            // Level 2 - Medium precedence
            m_operators.Add(new GH_ParserOperator("Vector angle", 'Θ', GH_ParserPrecedence.Level2, GH_OperatorType.Binary, "Vector angle"));                      // Works 
            m_operators.Add(new GH_ParserOperator("Dot product", '•', GH_ParserPrecedence.Level2, GH_OperatorType.Binary, "Vector dot (inner) product"));         // Works 
            m_operators.Add(new GH_ParserOperator("Cross product", '┴', GH_ParserPrecedence.Level2, GH_OperatorType.Binary, "Vector cross (outer) product"));       // Works 
            m_operators.Add(new GH_ParserOperator("Product", '*', GH_ParserPrecedence.Level2, GH_OperatorType.Binary, "Numeric, or dot, product"));                // Works 
            m_operators.Add(new GH_ParserOperator("Division", '/', GH_ParserPrecedence.Level2, GH_OperatorType.Binary, "Division"));                              // Works 
            m_operators.Add(new GH_ParserOperator("Integer division", '\\', GH_ParserPrecedence.Level2, GH_OperatorType.Binary, "Integer division"));             // Works 
            m_operators.Add(new GH_ParserOperator("Mod", '%', GH_ParserPrecedence.Level2, GH_OperatorType.Binary, "Modulus of a number"));                        // Works 

            // Level 3 - High precedence
            m_operators.Add(new GH_ParserOperator("Exponent", '^', GH_ParserPrecedence.Level3, GH_OperatorType.Binary, "Raise a number to an exponent"));         // Works 
            m_operators.Add(new GH_ParserOperator("Push", '↑', GH_ParserPrecedence.Level3, GH_OperatorType.Binary, "Transform a vector into world coordinates"));      // Works 
            m_operators.Add(new GH_ParserOperator("Pull", '↓', GH_ParserPrecedence.Level3, GH_OperatorType.Binary, "Transform a vector into plane coordinates"));      // Works 

            // Level 5 - Greedy operators
            m_operators.Add(new GH_ParserOperator("Factorial", '!', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Factrial of any non-negative integer"));      // Works 
            m_operators.Add(new GH_ParserOperator("Square", '²', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Square a number or vector"));               // Works 
            m_operators.Add(new GH_ParserOperator("Cube", '³', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Cube a number or vector"));                  // Works 
            m_operators.Add(new GH_ParserOperator("Degree", '°', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Define an angle in degrees"));              // Works 
            m_operators.Add(new GH_ParserOperator("XComponent", 'α', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Extract the x-component of a vector or plane"));          // Works 
            m_operators.Add(new GH_ParserOperator("YComponent", 'β', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Extract the y-component of a vector or plane"));          // Works 
            m_operators.Add(new GH_ParserOperator("ZComponent", 'γ', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Extract the z-component of a vector or plane"));          // Works 
            m_operators.Add(new GH_ParserOperator("OComponent", 'ο', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Extract the origin of a  plane"));          // Works 

            // Level 4 - Unary operators
            m_operators.Add(new GH_ParserOperator("Negative", '-', GH_ParserPrecedence.Level4, GH_OperatorType.UnaryOnRight, "Negate a number or vector"));           // Works 
            m_operators.Add(new GH_ParserOperator("Positive", '+', GH_ParserPrecedence.Level4, GH_OperatorType.UnaryOnRight, "Enforce a number or vector"));           // Works 
            m_operators.Add(new GH_ParserOperator("Not", '¬', GH_ParserPrecedence.Level4, GH_OperatorType.UnaryOnRight, "Invert a boolean value"));                 // Works 

            // Special symbols
            m_operators.Add(new GH_ParserOperator("(", '(', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnRight, "Precedence block marker"));             // Works 
            m_operators.Add(new GH_ParserOperator(")", ')', GH_ParserPrecedence.Level5, GH_OperatorType.UnaryOnLeft, "Precedence block marker"));              // Works 

            // The order comes from GH_ParserOperator's own comparison. IsOperator returns the
            // first match at the requested level, and no symbol appears twice at one level, so the
            // order does not change which entry is found.
            m_operators.Sort();
        }

        /// <summary>
        /// Initializes the operator Look-Up Table.
        /// </summary>
        private void Init_OperatorLUT()
        {
            // The first five characters fix the FSM columns described at m_operator_lut; operator
            // symbols are appended after them.
            m_operator_lut = "\t .()";

            foreach (GH_ParserOperator zOp in m_operators)
            {
              // Symbols already present are skipped, so '(' and ')' from the prefix and the second
              // '+' and '-' entries are not added twice.
              if (!Enumerable.Contains(this.m_operator_lut, zOp.m_symbol))
                this.m_operator_lut = m_operator_lut + zOp.m_symbol;
            }
        }

        /// <summary>
        /// Initializes the Finite State Machine lookup table.
        /// </summary>
        private void Init_FSMachine()
        {
            // Row 1 (idle): a name or constant character opens an identifier (2), tab and space
            // stay idle, an unclassified character becomes punctuation (6) and an operator or
            // parenthesis becomes an operator token (7). Row 2 (inside a name): another name
            // character continues, anything else emits the identifier (3). For "ab+": a goes 1 to
            // 2, b stays at 2, and '+' gives 3, which emits "ab".
            m_state = new byte[,]
            {
                { 2, 4, 1, 1, 4, 6, 7 },
                { 2, 3, 3, 3, 3, 3, 3 },
                { 1, 1, 1, 1, 1, 1, 1 },
                { 2, 4, 5, 5, 4, 5, 5 },
                { 1, 1, 1, 1, 1, 1, 1 },
                { 1, 1, 1, 1, 1, 1, 1 },
                { 1, 1, 1, 1, 1, 1, 1 }
            };
        }
        #endregion
        /// <summary>
        /// Opens a modal functions dialog
        /// </summary>
        /// <param name="wnd">Parent window for dialog</param>
        public void DisplayFunctionList(Window wnd = null)
        {
            // Without an explicit owner the dialog is parented to the Rhino main window.
            if (wnd == null) wnd = RhinoEtoApp.MainWindow;
            var dialog = new Grasshopper.GUI.GH_ParserFunctionViewer();

            // Lists every function in the shared static table, not only those used by this
            // parser's expressions.
            foreach (IGH_ParserFunction zFunction in m_functions.Values)
            {
                dialog.RegisterFunction(zFunction);
            }

            GUI.GH_EtoUtil.CenterFormOnScreen(dialog, true);
            // ShowModal blocks until the dialog is closed.
            dialog.ShowModal(wnd);
        }

        #region Numeric/Syntax helper functions
        private static bool IsDigit(char C)
        {
            return char.IsDigit(C);
        }
        private static bool IsNumeric(char C)
        {
            // Called only while a number token is open (see SolveNumberContinuation). Signs and
            // exponent letters count as numeric so that 1e-5 can stay one token; a sign that does
            // not follow an exponent letter is handled there as the end of the number.
            if (C == '.') return true;
            if (C == '-') return true;
            if (C == '+') return true;
            if (C == 'e') return true;
            if (C == 'E') return true;
            return IsDigit(C);
        }
        private static string s_AlphaLUT = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private static bool IsAlpha(char C)
        {
            // Only the 26 ASCII letters count, after upper-invariant conversion, so accented or
            // Greek letters are not name characters; π, φ and the fraction symbols are admitted
            // separately through s_ConstLUT.
            return (s_AlphaLUT.IndexOf(char.ToUpperInvariant(C)) >= 0);
        }
        private static bool IsValidNameStartChar(char C)
        {
            return IsAlpha(C);
        }
        /// <summary>
        /// Digits and underscores are accepted after the first character; IsValidVariableName
        /// demands that the first one be a letter.
        /// </summary>
        private static bool IsValidNameChar(char C)
        {
            if (C == '_') return true;
            if (IsAlpha(C)) return true;
            return IsDigit(C);
        }

        /// <summary>
        /// Characters the tokenizer treats like name characters, so that a constant such as π or ½
        /// forms an identifier token which Resolve_Variable can resolve.
        /// </summary>
        private static string s_ConstLUT = "πφ¼½¾⅓⅔∞";
        private static bool IsValidConstChar(char C)
        {
            return s_ConstLUT.IndexOf(C) >= 0;
        }
        /// <summary>
        /// Determines if a string appears to be a valid variable name
        /// </summary>
        /// <param name="name">String to test</param>
        /// <returns>true if the string can be a valid variable name</returns>
        public static bool IsValidVariableName(string name)
        {
            // Null and empty names fail. "x1" and "my_var" pass, while "1x" and "_a" fail because
            // the first character must be an ASCII letter.
            if (name == null) return false;
            int l = name.Length;
            if (l == 0) return false;
            if (!IsValidNameStartChar(name[0])) return false;
            for (int i = 1; i < l; i++)
            {
                if (!IsValidNameChar(name[i])) return false;
            }
            return true;
        }

        #endregion
        #region Variable functions
        /// <summary>
        /// Adds or updates a boolean variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, bool val)
        {
            AddVariableEx(name, new GH_Variant(val));
        }
        /// <summary>
        /// Adds or updates an integer variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, int val)
        {
            AddVariableEx(name, new GH_Variant(val));
        }
        /// <summary>
        /// Adds or updates a number variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, double val)
        {
            AddVariableEx(name, new GH_Variant(val));
        }
        /// <summary>
        /// Adds or updates a number variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, decimal val)
        {
            // Decimals are stored as doubles, so precision beyond a double is lost.
            AddVariableEx(name, new GH_Variant(Convert.ToDouble(val)));
        }
        /// <summary>
        /// Adds or updates a complex variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, Complex val)
        {
            AddVariableEx(name, new GH_Variant(val));
        }
        /// <summary>
        /// Adds or updates a string variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, string val)
        {
            AddVariableEx(name, new GH_Variant(val));
        }
        /// <summary>
        /// Adds or updates a vector variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, Vector3d val)
        {
            AddVariableEx(name, new GH_Variant(val));
        }
        /// <summary>
        /// Adds or updates a point variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, Point3d val)
        {
            AddVariableEx(name, new GH_Variant(val));
        }
        /// <summary>
        /// Adds or updates a plane variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariable(string name, Plane val)
        {
            AddVariableEx(name, new GH_Variant(val));
        }
        /// <summary>
        /// Adds or updates a GH_Variant variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariableEx(string name, GH_Variant val)
        {
            // Remove existing variable of same name, but don't fail if nothing to remove.
            m_variables.Remove(name);
            // Remove comes first because SortedDictionary.Add throws on an existing key; with the
            // case-insensitive comparer, adding "A" also replaces an earlier "a".
            m_variables.Add(name, new GH_Variant(val));
        }

        /// <summary>
        /// Adds or updates a Grasshopper type variable.
        /// If a variable with the same name already exists, it will be replaced.
        /// </summary>
        public void AddVariableEx(string name, IGH_Goo val)
        {
            // A null goo stores an empty GH_Variant, so the name is defined but Eval_Operator will
            // reject it as a null operand.
            if (val == null) { AddVariableEx(name, new GH_Variant()); return; }

            // Each supported goo type unwraps its Value and reuses the matching AddVariable
            // overload, so a GH_Integer stays an int variant. Any other type throws
            // InvalidOperationException whatever ThrowExceptions is set to.
            if (val is GH_Boolean) AddVariable(name, (val as GH_Boolean).Value);
            else if (val is GH_Integer) AddVariable(name, (val as GH_Integer).Value);
            else if (val is GH_Number) AddVariable(name, (val as GH_Number).Value);
            else if (val is GH_String) AddVariable(name, (val as GH_String).Value);
            else if (val is GH_Point) AddVariable(name, (val as GH_Point).Value);
            else if (val is GH_Vector) AddVariable(name, (val as GH_Vector).Value);
            else if (val is GH_Plane) AddVariable(name, (val as GH_Plane).Value);
            else if (val is GH_ComplexNumber) AddVariable(name, (val as GH_ComplexNumber).Value);
            else throw new InvalidOperationException("value is not a type that can be cast to GH_Variant");
        }
        #endregion

        #region Property interface
        /// <summary>
        /// Gets a list of known variables. Variable names are case insensitive.
        /// </summary>
        public SortedDictionary<string, GH_Variant> Variables
        {
            // The live dictionary, not a copy: changes made through it affect later evaluations.
            get { return m_variables; }
        }
        /// <summary>
        /// Exposes the shared static table, so every parser instance sees the same entries.
        /// </summary>
        internal SortedList<string, IGH_ParserFunction> Functions
        {
            get { return m_functions; }
        }
        /// <summary>
        /// Gets or sets whether exceptions are thrown for syntax or calculation errors.
        /// If this is set to false, then no exception is ever thrown. Instead the final evaluate step will return null.
        /// </summary>
        public bool ThrowExceptions
        {
            get { return m_throwexceptions; }
            set { m_throwexceptions = value; }
        }
        #endregion

        #region Primary functions
        /// <summary>
        /// Cache symbols for an expression. Calling this routine will (re)instate the internal Symbol cache for this parser.
        /// </summary>
        /// <param name="Expression"></param>
        /// <returns></returns>
        public bool CacheSymbols(string Expression)
        {
            // SolveSymbols writes straight into m_symbols, replacing any earlier cache before
            // success is known; on failure the cache is nulled so Evaluate() cannot run on a
            // partial queue. A GH_SyntaxException from the number scanner leaves this method
            // directly.
            if (!SolveSymbols(Expression, out m_symbols))
            {
                m_symbols = null;
                throw (new GH_SyntaxException("Expression syntax could not be parsed, unknown error"));
            }

            return true;
        }
        /// <summary>
        /// Returns a copy of the symbols that were extracted, or null if no symbols exist.
        /// </summary>
        /// <returns></returns>
        public Queue<GH_ParserSymbol> CachedSymbols()
        {
            // An empty cache and a missing one both report null.
            if (m_symbols == null) return null;
            if (m_symbols.Count == 0) return null;

            // A new queue, so dequeuing from it leaves the cache intact.
            return new Queue<GH_ParserSymbol>(m_symbols);
        }
        /// <summary>
        /// Evaluates any previously cached symbols
        /// </summary>
        /// <returns></returns>
        public GH_Variant Evaluate()
        {
            // Depends on a prior CacheSymbols; see ClearSymbols for what happens when there is no
            // cache.
            return Evaluate(m_symbols);
        }

        /// <summary>
        /// Evaluates an expression hint. The hint is the expression broken down
        /// as a queue of symbols
        /// </summary>
        /// <param name="qHint"></param>
        /// <returns></returns>
        public GH_Variant Evaluate(Queue<GH_ParserSymbol> qHint)
        {
            // In this mode any exception from Evaluate_Internal reaches the caller unchanged.
            if (m_throwexceptions)
                return Evaluate_Internal(qHint);

            // If exceptions are not thrown, catch anything that comes up and return null.
            try
            {
                return Evaluate_Internal(qHint);
            }
            catch (Exception)
            {
                // A default-constructed GH_Variant stands for failure; the caller cannot tell
                // which error occurred.
                return new GH_Variant();
            }
        }
        /// <summary>
        /// Parsing and evaluation happen in one pass: Level0 consumes tokens from a copy of qHint
        /// and computes values as it goes, so the cached queue is never consumed and a type error
        /// in a later operator can surface after earlier parts were already computed.
        /// </summary>
        private GH_Variant Evaluate_Internal(Queue<GH_ParserSymbol> qHint)
        {
            // Evaluate the expression
            Queue<GH_ParserSymbol> T = new Queue<GH_ParserSymbol>(qHint);
            GH_Variant result = Level0(ref T);

            // If parsing was complete, there should be no tokens left in the queue
            if (T.Count > 0)
            {
                // Build a list of remaining tokens
                string s = "{";
                // Leftover tokens mean the grammar stopped early, for example at implicit
                // multiplication: "2x" tokenizes to 2 and x, Level0 returns 2 when it meets x, and
                // the exception lists {x}.
                while (T.Count > 0)
                {
                    GH_ParserSymbol sb = T.Dequeue();
                    s += string.Format("{0}, ", sb.m_token);
                }
                s = s.TrimEnd(", ".ToCharArray());
                s += "}";

                // ... and throw an exception
                throw (new GH_SyntaxException("A number of tokens could not be evaluated: " + s));
            }

            return result;
        }

        /// <summary>
        /// Evaluates an expression that has not yet been tokenized.
        /// </summary>
        /// <param name="Expression"></param>
        /// <returns></returns>
        public GH_Variant Evaluate(string Expression)
        {
            // Re-tokenizes on every call and replaces the cached symbols, so a later Evaluate()
            // without arguments evaluates this expression again.
            CacheSymbols(Expression);
            return Evaluate();
        }

        /// <summary>
        /// Test a string to ensure that opening and closing quotes are balanced.
        /// </summary>
        /// <param name="str">String to test.</param>
        /// <param name="char_open">Character that marks block beginning.</param>
        /// <param name="char_close">Character that marks block close.</param>
        /// <param name="error_at">If the block check failed, the index of the offending position if given by this parameter. If the block is balanced, -1 is assigned to this value.</param>
        /// <returns>
        /// True if the quotes are balanced, false otherwise. If the quotes are not balanced, the error position index can be found in error_at.
        /// </returns>
        public static bool BalancedCharTest(string str, char char_open, char char_close, ref int error_at)
        {
            // Reset first so that every successful return leaves -1.
            error_at = -1;

            // Null or empty strings are balanced
            if (string.IsNullOrEmpty(str)) return true;

            // A stack-based algorithm nicely lends itself to balance checking
            Stack<int> position_stack = new Stack<int>();

            for (int i = 0; i < str.Length; i++)
            {
                char current = str[i];
                if (current == char_open)
                {
                    // Positions of unmatched openers are stacked so that a surplus can be reported
                    // at the end.
                    position_stack.Push(i);
                }
                else if (current == char_close)
                {
                    if (position_stack.Count == 0)
                    {
                        // A closer with nothing open fails at its own index: for "a)(" error_at is
                        // 1.
                        error_at = i;
                        return false;
                    }
                    else
                    {
                        position_stack.Pop();
                    }
                }
            }

            // Openers still on the stack at the end fail; error_at is derived from the innermost
            // one, the last pushed: for "((a)" index 0 is left and error_at becomes 2.
            if (position_stack.Count > 0)
            {
                // Unclosed opening characters remain at end; report position.
                error_at = position_stack.Peek() + 2;
                return false;
            }

            return true;
        }
        #endregion
        #region Support functions
        /// <summary>
        /// Tokenizes by trying four handlers in order at each position: literal continuation,
        /// number continuation, literal start and number start. A handler returning ContinueDo has
        /// dealt with the position and the loop restarts; only when all four return Continue is the
        /// character classified through m_operator_lut and m_state. The position and lexer state
        /// live in one GH_SymbolRange shared by all handlers.
        /// </summary>
        private bool SolveSymbols(string Expression, out Queue<GH_ParserSymbol> Symbols)
        {
            // The space appended next gives every expression a trailing character, which flushes
            // an identifier or number ending the text and lets SolveStringContinuation look one
            // past a closing quote without running off the end.
            Symbols = new Queue<GH_ParserSymbol>();
            Expression = Expression + " "; // Artificial line continuation


            GH_SymbolRange range = new GH_SymbolRange();
            char C = '\0';
            while (range.m_index < Expression.Length)
            {
                C = Expression[range.m_index];
                GH_SolverContinuation continuation = SolveStringContinuation(ref Expression, range, Symbols);
                if (continuation == GH_SolverContinuation.Continue)
                {
                    continuation = SolveNumberContinuation(ref Expression, range, Symbols);
                    if (continuation == GH_SolverContinuation.Continue)
                    {
                        continuation = SolveStringBeginnings(ref Expression, range, Symbols);
                        if (continuation == GH_SolverContinuation.Continue)
                        {
                            continuation = SolveNumberBeginnings(ref Expression, range, Symbols);
                            if (continuation == GH_SolverContinuation.Continue)
                            {
                                // Column = lookup index + 3. A character missing from
                                // m_operator_lut gives -1 + 3 = 2 and is reclassified below; a
                                // space, at index 1, gives column 4.
                                range.m_column = m_operator_lut.IndexOf(C) + 3;
                                // Characters missing from the lookup string are either name or
                                // constant characters (column 1) or unknown punctuation such as
                                // ',' (column 6).
                                if (range.m_column == 2)
                                {
                                    if (IsValidNameChar(C) || IsValidConstChar(C))
                                    {
                                        range.m_column = 1;
                                    }
                                    else
                                    {
                                        range.m_column = 6;
                                    }
                                }
                                else if (range.m_column > 5)
                                {
                                    // Parentheses and all operator symbols share column 7.
                                    range.m_column = 7;
                                }
                                // Both the state and the column are 1-based, while the table is
                                // indexed from 0.
                                range.m_lexstate = m_state[range.m_lexstate - 1, range.m_column - 1];
                                switch (range.m_lexstate)
                                {
                                    // An identifier has just ended at the current character: the
                                    // token excludes that character and is marked Keyword when a
                                    // registered function has that name, ignoring case, and
                                    // Identifier otherwise.
                                    case 3:
                                        GH_ParserSymbol sVar = new GH_ParserSymbol();
                                        sVar.m_token = Expression.Substring(range.m_start, range.m_index - range.m_start);
                                        if (IsFunction(sVar.m_token))
                                        {
                                            sVar.m_class = GH_ParserTokenClass.Keyword;
                                        }
                                        else
                                        {
                                            sVar.m_class = GH_ParserTokenClass.Identifier;
                                        }
                                        Symbols.Enqueue(sVar);
                                        range.m_lexstate = 1;
                                        // Stepping back cancels the increment below, so the
                                        // character that ended the name is classified again from
                                        // the idle state; in "ab+" the '+' then becomes an
                                        // operator token.
                                        range.m_index--;
                                        break;

                                    case 5:
                                        GH_ParserSymbol sNum = new GH_ParserSymbol();
                                        sNum.m_token = Expression.Substring(range.m_start, range.m_index - range.m_start);
                                        sNum.m_class = GH_ParserTokenClass.Numeric;
                                        Symbols.Enqueue(sNum);
                                        range.m_lexstate = 1;
                                        range.m_index--;
                                        break;

                                    // Emitted as a one-character token, since m_start equals the
                                    // index whenever the state was idle; arguments() recognises a
                                    // ',' token by its text.
                                    case 6:
                                        GH_ParserSymbol sPunc = new GH_ParserSymbol();
                                        sPunc.m_token = Expression.Substring(range.m_start, (range.m_index - range.m_start) + 1);
                                        sPunc.m_class = GH_ParserTokenClass.Punctuation;
                                        Symbols.Enqueue(sPunc);
                                        range.m_lexstate = 1;
                                        break;

                                    // Operator tokens are single characters, so "<=" becomes two
                                    // tokens, '<' and '=', which the grammar does not accept; the
                                    // single symbol '≤' is needed instead.
                                    case 7:
                                        GH_ParserSymbol sOp = new GH_ParserSymbol();
                                        sOp.m_token = Expression.Substring(range.m_start, 1);
                                        sOp.m_class = GH_ParserTokenClass.Operator;
                                        Symbols.Enqueue(sOp);
                                        range.m_lexstate = 1;
                                        break;
                                }
                                // After a token or an idle character the next token starts at the
                                // new index; while a name is open m_start stays put so the name
                                // can be cut out when it ends.
                                range.m_index++;
                                if (range.m_lexstate == 1)
                                {
                                    range.m_start = range.m_index;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs only inside a quoted literal and returns ContinueDo whenever it runs; ordinary
        /// characters just advance the index.
        /// </summary>
        private GH_SolverContinuation SolveStringContinuation(ref string Expression, GH_SymbolRange Range, Queue<GH_ParserSymbol> Symbols)
        {
            if (!Range.b_literal) return GH_SolverContinuation.Continue;

            char C = Expression[Range.m_index];
            if (C == '"')
            {
                // A quote followed by another quote is an escaped quote within the literal and the
                // pair is skipped; any other following character means this quote closes the
                // literal.
                char C2 = Expression[Range.m_index + 1];
                if (C2 != '"')
                {
                    GH_ParserSymbol sLit = new GH_ParserSymbol();
                    // Cuts the text between the opening and closing quotes, then turns each
                    // doubled quote into one: the quoted source text a""b yields the literal a"b.
                    sLit.m_token = Expression.Substring(Range.m_start + 1, (Range.m_index - Range.m_start) - 1);
                    sLit.m_token = sLit.m_token.Replace("\"\"", "\"");
                    sLit.m_class = GH_ParserTokenClass.Literal;

                    Symbols.Enqueue(sLit);
                    Range.b_literal = false;
                    Range.m_index++;
                    Range.m_start = Range.m_index;
                    return GH_SolverContinuation.ContinueDo; // Continue
                }
                Range.m_index += 2; // Continue. We need to drill down into this one deeper to catch the end of the literal.
                return GH_SolverContinuation.ContinueDo; // Continue
            }
            Range.m_index++;
            return GH_SolverContinuation.ContinueDo; // Continue
        }

        /// <summary>
        /// Runs only while a number token is open. It extends the token over digits, one decimal
        /// point, one exponent letter and a sign right after that letter, and ends the token on
        /// anything else without consuming that character, so the following handlers see it next.
        /// </summary>
        private GH_SolverContinuation SolveNumberContinuation(ref string Expression, GH_SymbolRange Range, Queue<GH_ParserSymbol> Symbols)
        {
            if (!Range.b_numeric) return GH_SolverContinuation.Continue;

            char C = Expression[Range.m_index];
            // A character that can never belong to a number, such as ')' or a space, ends the
            // token here.
            if (!IsNumeric(C))
            {
                GH_ParserSymbol sNum = new GH_ParserSymbol();
                sNum.m_token = Expression.Substring(Range.m_start, Range.m_index - Range.m_start);
                sNum.m_class = GH_ParserTokenClass.Numeric;

                Symbols.Enqueue(sNum);
                Range.b_numeric = false;
                // All number flags are reset so the next number starts with a clean state.
                Range.b_isbaseradix = false;
                Range.b_ispowerradix = false;
                Range.b_isscientific = false;
                Range.m_start = Range.m_index;
                return GH_SolverContinuation.ContinueDo; // Continue
            }

            // GH_ParserSymbol is definitely a number, but we need to do a bit more to find out what exactly.
            if (IsDigit(C))
            {
                Range.m_index++;
                return GH_SolverContinuation.ContinueDo; // Continue
            }
            // The first '.' is the decimal point; a second one is accepted only after an exponent
            // letter, and any other repeat, as in 1.2.3, throws.
            if (C == '.')
            {
                if (!Range.b_isbaseradix)
                {
                    Range.b_isbaseradix = true;
                    Range.m_index++;
                    return GH_SolverContinuation.ContinueDo; // Continue
                }
                if (Range.b_isscientific)
                {
                    Range.b_ispowerradix = true;
                    Range.m_index++;
                    return GH_SolverContinuation.ContinueDo; // Continue
                }
                throw (new GH_SyntaxException("Invalid numeric syntax encountered: " + Expression.Substring(Range.m_start, Range.m_index - Range.m_start)));
            }
            // One exponent letter per number: 1e5e2 throws.
            if ((C == 'e') | (C == 'E'))
            {
                if (!Range.b_isscientific)
                {
                    Range.b_isscientific = true;
                    Range.m_index++;
                    return GH_SolverContinuation.ContinueDo; // Continue
                }
                throw (new GH_SyntaxException("Invalid numeric syntax encountered: " + Expression.Substring(Range.m_start, Range.m_index - Range.m_start)));
            }
            else
            {
                // This is something that is not numeric, and it isn't appropriate to the context. This simply ends this numeric GH_ParserSymbol.
                char L = Expression[Range.m_index - 1];
                // Only '+' or '-' reach this branch. Right after an exponent letter it is the
                // exponent's sign, so 1e-5 stays one token; otherwise it ends the number and is
                // tokenized as an operator, so 1+2 yields 1, + and 2.
                if ((L == 'e') | (L == 'E'))
                {
                    // This GH_ParserSymbol should not be terminated because of a leading 'e' or 'E'
                    Range.m_index++;
                    return GH_SolverContinuation.ContinueDo; // Continue
                }
                GH_ParserSymbol sNum = new GH_ParserSymbol();
                sNum.m_token = Expression.Substring(Range.m_start, Range.m_index - Range.m_start);
                sNum.m_class = GH_ParserTokenClass.Numeric;

                Symbols.Enqueue(sNum);
                Range.b_numeric = false;
                Range.b_isbaseradix = false;
                Range.b_ispowerradix = false;
                Range.b_isscientific = false;
                Range.m_start = Range.m_index;
                return GH_SolverContinuation.ContinueDo; // Continue
            }
        }

        /// <summary>
        /// Opens a literal at a double quote when no literal or number is open; the opening quote's
        /// position is kept in m_start for SolveStringContinuation.
        /// </summary>
        private GH_SolverContinuation SolveStringBeginnings(ref string Expression, GH_SymbolRange Range, Queue<GH_ParserSymbol> Symbols)
        {
            if (Range.b_literal) return GH_SolverContinuation.Continue;
            if (Range.b_numeric) return GH_SolverContinuation.Continue;

            char C = Expression[Range.m_index];
            if (C == '"')
            {
                Range.m_start = Range.m_index;
                Range.m_index++;
                Range.b_literal = true;
                return GH_SolverContinuation.ContinueDo; // Continue
            }
            return GH_SolverContinuation.Continue; // Continue
        }

        /// <summary>
        /// Starts a number at a digit or '.', recording whether it began with a decimal point, so
        /// .5 is accepted while .5.5 throws on its second point.
        /// </summary>
        private GH_SolverContinuation SolveNumberBeginnings(ref string Expression, GH_SymbolRange Range, Queue<GH_ParserSymbol> Symbols)
        {
            if (Range.b_literal) return GH_SolverContinuation.Continue;
            if (Range.b_numeric) return GH_SolverContinuation.Continue;

            char C = Expression[Range.m_index];
            if ((C == '.') | IsDigit(C))
            {
                if (Range.m_index > 0)
                {
                    // Digits directly following a name character belong to that name
                    char L = Expression[Range.m_index - 1];
                    // Looks one character back: the 1 in x1 is left to the state table and becomes
                    // part of the identifier, while in 2x the 2 starts a number.
                    if (IsValidNameChar(L)) return GH_SolverContinuation.Continue; // Continue
                }

                Range.m_start = Range.m_index;
                Range.m_index++;
                Range.b_numeric = true;
                Range.b_isbaseradix = C == '.';
                Range.b_ispowerradix = false;
                Range.b_isscientific = false;
                return GH_SolverContinuation.ContinueDo; // Continue
            }
            return GH_SolverContinuation.Continue; // Continue
        }



        /// <summary>
        /// Resolve a variable name or constant to a value.
        /// Variable names are case insensitive. There are a number of reserved words that specify 
        /// predefined constants.
        /// See details @ http://en.wikipedia.org/wiki/E_%28mathematical_constant%29
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        private GH_Variant Resolve_Variable(string token)
        {
            // First check for (case insensitive) names in the variables.
            // These should take precedence over built-in constants.
            // This allows defining short names like E, for example.
            string svName = token.ToUpperInvariant();
            // Variables are checked before the constants below, so a variable named PI or E hides
            // the built-in value.
            if (m_variables.ContainsKey(svName))
            {
                return (m_variables[svName]);
            }

            // Names are matched in upper-invariant form, which is why the lowercase Greek π and φ
            // appear here as Π and Φ.
            switch (svName)
            {
                case "E":
                    return new GH_Variant(Math.E);

                case "PI":
                case "Π":
                    return new GH_Variant(Math.PI);

                case "PHI":
                case "Φ":
                    // Golden ratio (1 + √5) / 2, about 1.618.
                    return new GH_Variant(0.5 * (1 + Math.Sqrt(5)));

                case "NAN":
                    return new GH_Variant(double.NaN);

                case "INF":
                case "INFINITY":
                case "∞":
                    return new GH_Variant(double.PositiveInfinity);

                case "EPS":
                case "EPSILON":
                    // double.Epsilon is the smallest positive double, about 4.9e-324, not a
                    // rounding tolerance.
                    return new GH_Variant(double.Epsilon);

                case "¼": return new GH_Variant(0.25);
                case "½": return new GH_Variant(0.5);
                case "¾": return new GH_Variant(0.75);
                case "⅓": return new GH_Variant(1.0 / 3.0);
                case "⅔": return new GH_Variant(2.0 / 3.0);

                case "MINVALUE":
                    return new GH_Variant(double.MinValue);

                case "MAXVALUE":
                    return new GH_Variant(double.MaxValue);

                case "TRUE":
                    return new GH_Variant(true);

                case "FALSE":
                    return new GH_Variant(false);

                // Unit axes are returned as points, the type the vector operators in this class
                // (Θ, ┴, *) test for.
                case "UNITX":
                    return new GH_Variant(new Point3d(1, 0, 0));

                case "UNITY":
                    return new GH_Variant(new Point3d(0, 1, 0));

                case "UNITZ":
                    return new GH_Variant(new Point3d(0, 0, 1));

                case "WORLDXY":
                    return new GH_Variant(new Plane(new Point3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0)));

                case "WORLDXZ":
                    return new GH_Variant(new Plane(new Point3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1)));

                case "WORLDYZ":
                    return new GH_Variant(new Plane(new Point3d(0, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1)));
            }
            // An unknown name is a syntax error; with ThrowExceptions false, Evaluate turns it
            // into an empty variant.
            throw (new GH_SyntaxException("Unknown variable encountered: " + token));
        }


        /// <summary>
        /// Determines if a token is an operator. Use an Invalid precedence value to search for operators at any level.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        private bool IsOperator(char token, GH_ParserPrecedence level, out GH_ParserOperator op)
        {
            // Linear scan; the first entry matching both symbol and level wins.
            foreach (GH_ParserOperator zOp in m_operators)
            {
                if (zOp.m_symbol != token) continue;
                // GH_ParserPrecedence.Invalid disables the level filter; the Level*_Prime methods
                // always pass a specific level.
                if (level != GH_ParserPrecedence.Invalid && zOp.m_precedence != level) continue;

                op = zOp;
                return true;
            }
            op = null;
            return false;
        }


        /// <summary>
        /// Evaluates a binary or unary operator. For unary operators, supply null for right hand operand.
        /// </summary>
        /// <param name="op"></param>
        /// <param name="opLeft"></param>
        /// <param name="opRight"></param>
        /// <returns></returns>
        private GH_Variant Eval_Operator(GH_ParserOperator op, GH_Variant opLeft, GH_Variant opRight = null)
        {
            // Checked before the unary switch, so every operator needs a non-null left value;
            // unary operators receive their only operand in this slot.
            if (opLeft == null || opLeft.Type == GH_VariantType.@null) { throw (new GH_SyntaxException(String.Format("Left hand value of operator {0} is Null", op.m_symbol))); }
            // Unary dispatch first. '+' and '-' are unary only for the Level4 entries; the Level1
            // entries break out and fall through to the binary switch below.
            switch (op.m_symbol)
            {
                case '+': if (op.m_precedence == GH_ParserPrecedence.Level4) return Op_UnaryPlus(opLeft); break;
                case '-': if (op.m_precedence == GH_ParserPrecedence.Level4) return Op_UnaryMinus(opLeft); break;
                case '!': return Op_UnaryBang(opLeft);
                case '∆': return Op_UnaryImaginary(opLeft);
                case '²': return Op_UnarySquare(opLeft);
                case '³': return Op_UnaryCube(opLeft);
                case '°': return Op_UnaryDeg2Rad(opLeft);
                case 'α': return Op_UnaryXComponent(opLeft);
                case 'β': return Op_UnaryYComponent(opLeft);
                case 'γ': return Op_UnaryZComponent(opLeft);
                case 'ο': return Op_UnaryOComponent(opLeft);
                case '¬': return Op_UnaryNOT(opLeft);
            }

            // Binary operators also need a non-null right value.
            if (opRight == null || opRight.Type == GH_VariantType.@null) { throw (new GH_SyntaxException(String.Format("Right hand value of operator {0} is Null", op.m_symbol))); }
            switch (op.m_symbol)
            {
                case '+': return Op_BinaryAddition(opLeft, opRight);
                case '-': return Op_BinarySubtraction(opLeft, opRight);
                case '*': return Op_BinaryMultiplication(opLeft, opRight);
                case '•': return Op_BinaryMultiplication(opLeft, opRight);
                case '/': return Op_BinaryDivision(opLeft, opRight);
                case '\\': return Op_BinaryIntegerDivision(opLeft, opRight);
                case '^': return Op_BinaryCircumflex(opLeft, opRight);
                case '%': return Op_BinaryModulus(opLeft, opRight);
                case '×': return Op_BinaryCrossProduct(opLeft, opRight);
                case '┴': return Op_BinaryCrossProduct(opLeft, opRight);
                case '&': return Op_BinaryAmpersand(opLeft, opRight);
                case '↓': return Op_BinaryPull(opLeft, opRight);
                case '↑': return Op_BinaryPush(opLeft, opRight);
                case '↔': return Op_BinaryDistance(opLeft, opRight);
                case 'Θ': return Op_BinaryAngle(opLeft, opRight);
                case 'Λ': return Op_BinaryAND(opLeft, opRight);
                case '|': return Op_BinaryOR(opLeft, opRight);
                case '¿': return Op_BinaryXOR(opLeft, opRight);
                case '=': return Op_BinaryEquality(opLeft, opRight);
                // Inequality reuses the equality result and inverts its boolean payload in place,
                // so it follows equality's rules, including 1 ≠ 1.0 being false.
                case '≠':
                    {
                        GH_Variant vResult = Op_BinaryEquality(opLeft, opRight);
                        vResult._data = !vResult._Bool;
                        return vResult;
                    }
                case '<': return Op_BinarySmallerThan(opLeft, opRight);
                case '>': return Op_BinaryLargerThan(opLeft, opRight);
                case '≤': return Op_BinarySmallerThanOrEqual(opLeft, opRight);
                case '≥': return Op_BinaryLargerThanOrEqual(opLeft, opRight);
                case '≈': return Op_BinaryNearEquality(opLeft, opRight);
                default:
                    throw (new GH_SyntaxException(String.Format("Unknown operator: {0} encountered", op.m_symbol)));
            }
        }
        /// <summary>
        /// Determines if a symbol is a function.
        /// </summary>
        /// <param name="Token"></param>
        /// <returns></returns>
        private bool IsFunction(string Token)
        {
            // Keys are stored uppercased, so a token matches a function name whatever its case.
            return (m_functions.Keys.Contains(Token.ToUpperInvariant()));
        }

        /// <summary>
        /// Calls a registered function using an argument list.
        /// </summary>
        /// <param name="func">Name of the function.</param>
        /// <param name="args">List of ordered arguments to pass to the function.</param>
        /// <returns>The evaluation of the function. In case of errors, exceptions are thrown.</returns>
        private GH_Variant Calc_Func(string func, List<GH_Variant> args)
        {
            // Ensure an empty argument list.
            if (args == null) args = new List<GH_Variant>();

            // The name comes from a Keyword token, which the tokenizer creates only for names
            // IsFunction found in this table.
            IGH_ParserFunction F = m_functions[func.ToUpperInvariant()];
            if (F == null)
            {
                throw (new GH_SyntaxException(string.Format("Function {0} not defined", func)));
            }
            return F.Run(args);
        }

        // http://en.wikipedia.org/wiki/Operators_in_C_and_C%2B%2B#Operator_precedence
        private GH_Variant Level0(ref Queue<GH_ParserSymbol> tokens)
        {
            return Level1(ref tokens);
        }

        /// <summary>
        /// Level1 holds the lowest precedence: additive, comparison, logical and concatenation
        /// operators. Level2 holds the multiplicative ones, Level3 exponent, push and pull, Level4
        /// prefix unary, Level5 postfix unary and Level6 operands. Each level parses the next one
        /// up for its operands, so 1+2*3 multiplies first and gives 7.
        /// </summary>
        private GH_Variant Level1(ref Queue<GH_ParserSymbol> tokens)
        {
            // This level has assoc. of LtoR
            GH_Variant result = Level2(ref tokens);
            return Level1_Prime(ref tokens, result);
        }
        private GH_Variant Level2(ref Queue<GH_ParserSymbol> tokens)
        {
            // This level has assoc. of LtoR
            GH_Variant result = Level3(ref tokens);
            return Level2_Prime(ref tokens, result);
        }
        /// <summary>
        /// Exponents also associate left to right, because Level3_Prime folds each result before
        /// reading the next operator: 2^3^2 is (2^3)^2 = 64.
        /// </summary>
        private GH_Variant Level3(ref Queue<GH_ParserSymbol> tokens)
        {
            // This level has assoc. of LtoR
            GH_Variant result = Level4(ref tokens);
            return Level3_Prime(ref tokens, result);
        }
        /// <summary>
        /// Only one prefix operator is allowed per operand: after it Level5 starts at Level6, which
        /// rejects an operator token, so --2 is an error while -(-2) works.
        /// </summary>
        private GH_Variant Level4(ref Queue<GH_ParserSymbol> tokens)
        {
            // This level has assoc. of RtoL
            return Level4_Prime(ref tokens);
        }
        /// <summary>
        /// Postfix operators bind tighter than prefix ones: -2² is -(2²) = -4.
        /// </summary>
        private GH_Variant Level5(Queue<GH_ParserSymbol> tokens)
        {
            GH_Variant result = Level6(ref tokens);
            return Level5_Prime(tokens, result);
        }

        /// <summary>
        /// Reads one operand: a parenthesised subexpression, a variable or constant, a function
        /// call, a number or a string literal. An empty queue here means a prefix operator ended
        /// the text, as in "1+-".
        /// </summary>
        private GH_Variant Level6(ref Queue<GH_ParserSymbol> tokens)
        {
            GH_ParserSymbol t = null;
            if (tokens.Count > 0)
            {
                t = tokens.Peek();
            }
            else
            {
                throw (new GH_SyntaxException("Invalid expression. (1351)"));
            }

            GH_Variant result = null;
            // First check for a precedence block
            if (t.m_class != GH_ParserTokenClass.Literal && t.m_token == "(")
            {
                // The Literal check above keeps a string literal whose text is "(" from being
                // taken as a group. The inner expression restarts at the lowest level, and the
                // next token must then be the closing ')'.
                tokens.Dequeue();
                result = Level0(ref tokens);
                t = tokens.Dequeue();
                if (t.m_token != ")")
                {
                    throw (new GH_SyntaxException("Invalid expression. (1364)"));
                }
                return result;
            }

            switch (t.m_class)
            {
                case GH_ParserTokenClass.Identifier:
                    tokens.Dequeue();
                    return Resolve_Variable(t.m_token);

                case GH_ParserTokenClass.Keyword:
                    tokens.Dequeue();
                    // The function name has been dequeued; arguments() now reads the parenthesised
                    // list that must follow it.
                    return Calc_Func(t.m_token, arguments(tokens));

                case GH_ParserTokenClass.Numeric:
                    tokens.Dequeue();
                    // Tokens containing '.', 'e' or 'E' become doubles parsed with the invariant
                    // culture, so '.' is the decimal separator on every system.
                    if (t.m_token.Contains("."))
                    {
                        return new GH_Variant(Convert.ToDouble(t.m_token, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    if (t.m_token.Contains("e"))
                    {
                        return new GH_Variant(Convert.ToDouble(t.m_token, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    if (t.m_token.Contains("E"))
                    {
                        return new GH_Variant(Convert.ToDouble(t.m_token, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    int iInt = 0;
                    // Plain digit strings become ints when they fit; a longer one such as
                    // 3000000000 fails int.TryParse and is parsed as a double below.
                    if (int.TryParse(t.m_token, out iInt))
                    {
                        return new GH_Variant(iInt);
                    }
                    double dblVal = 0;
                    if (double.TryParse(t.m_token, out dblVal))
                    {
                        return new GH_Variant(dblVal);
                    }
                    // A token neither parse accepts yields an empty variant, which Eval_Operator
                    // then rejects as a null operand.
                    return new GH_Variant();

                case GH_ParserTokenClass.Literal:
                    tokens.Dequeue();
                    return new GH_Variant(t.m_token);

                default:
                    throw (new GH_SyntaxException(String.Format("Invalid expression: Unexpected symbol encountered ({0})", t.m_token)));
            }
        }

        /// <summary>
        /// Folds Level1 operators left to right: each match consumes the operator, parses the right
        /// operand at Level2, combines it with the running result and recurses with the new result,
        /// so 5-3-1 is (5-3)-1 = 1. A token that is not a Level1 operator stays in the queue for
        /// the caller.
        /// </summary>
        private GH_Variant Level1_Prime(ref Queue<GH_ParserSymbol> tokens, GH_Variant result)
        {
            GH_ParserSymbol t = null;
            GH_ParserOperator op = null;
            if (tokens.Count > 0)
            {
                t = tokens.Peek();
            }
            else
            {
                return result;
            }

            if (t.m_class == GH_ParserTokenClass.Operator)
            {
                if (IsOperator(t.m_token[0], GH_ParserPrecedence.Level1, out op))
                {
                    tokens.Dequeue();
                    result = Eval_Operator(op, result, Level2(ref tokens));
                    result = Level1_Prime(ref tokens, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Same folding as Level1_Prime one level up, with Level3 parsing each right operand: 8/4/2
        /// is (8/4)/2 = 1.
        /// </summary>
        private GH_Variant Level2_Prime(ref Queue<GH_ParserSymbol> tokens, GH_Variant result)
        {
            GH_ParserSymbol t = null;
            GH_ParserOperator op = null;
            if (tokens.Count > 0)
            {
                t = tokens.Peek();
            }
            else
            {
                return result;
            }

            if (t.m_class == GH_ParserTokenClass.Operator)
            {
                if (IsOperator(t.m_token[0], GH_ParserPrecedence.Level2, out op))
                {
                    tokens.Dequeue();
                    result = Eval_Operator(op, result, Level3(ref tokens));
                    result = Level2_Prime(ref tokens, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Same folding with Level4 for the right operand, so a prefix sign may follow ^: 2^-1 =
        /// 0.5.
        /// </summary>
        private GH_Variant Level3_Prime(ref Queue<GH_ParserSymbol> tokens, GH_Variant result)
        {
            GH_ParserSymbol t = null;
            GH_ParserOperator op = null;
            if (tokens.Count > 0)
            {
                t = tokens.Peek();
            }
            else
            {
                return result;
            }

            if (t.m_class == GH_ParserTokenClass.Operator)
            {
                if (IsOperator(t.m_token[0], GH_ParserPrecedence.Level3, out op))
                {
                    tokens.Dequeue();
                    result = Eval_Operator(op, result, Level4(ref tokens));
                    result = Level3_Prime(ref tokens, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the _Prime folds, an empty queue is an error here because an operand is required
        /// at this point, as in "1+".
        /// </summary>
        private GH_Variant Level4_Prime(ref Queue<GH_ParserSymbol> tokens)
        {
            GH_ParserSymbol t = null;
            GH_ParserOperator op = null;
            if (tokens.Count > 0)
            {
                t = tokens.Peek();
            }
            else
            {
                throw (new GH_SyntaxException(string.Format("Invalid expression: Premature end of expression")));
            }

            if (t.m_class == GH_ParserTokenClass.Operator)
            {
                if (IsOperator(t.m_token[0], GH_ParserPrecedence.Level4, out op))
                {
                    // Unary operators imply assoc. RtoL
                    tokens.Dequeue();
                    // The prefix operator applies to the whole Level5 operand, postfix operators
                    // included.
                    return Eval_Operator(op, Level5(tokens), null);
                }
            }
            return Level5(tokens);
        }

        /// <summary>
        /// Applies postfix operators one after another to the running result.
        /// </summary>
        private GH_Variant Level5_Prime(Queue<GH_ParserSymbol> tokens, GH_Variant result)
        {
            GH_ParserSymbol t = null;
            GH_ParserOperator op = null;
            if (tokens.Count > 0)
            {
                t = tokens.Peek();
            }
            else
            {
                return result;
            }

            // ')' is itself registered as a Level5 operator; stopping here leaves it in the queue
            // for Level6 or arguments() to consume as the end of a group.
            if (t.m_token[0] == ')')
            {
                return result;
            }

            if (t.m_class == GH_ParserTokenClass.Operator)
            {
                if (IsOperator(t.m_token[0], GH_ParserPrecedence.Level5, out op))
                {
                    tokens.Dequeue();
                    GH_Variant vResult = Eval_Operator(op, result, null);
                    return Level5_Prime(tokens, vResult);
                }
            }
            return result;
        }

        /// <summary>
        /// Parses ( expr , expr ... ) after a function name. Each argument is a full expression, so
        /// operators and nested calls are allowed inside it. At least one argument is required: for
        /// f() Level0 meets ')' at once and Level6 rejects it.
        /// </summary>
        private List<GH_Variant> arguments(Queue<GH_ParserSymbol> tokens)
        {
            GH_ParserSymbol t = null;
            List<GH_Variant> args = new List<GH_Variant>();

            if (tokens.Count > 0)
            {
                t = tokens.Peek();
            }
            else
            {
                throw (new GH_SyntaxException(string.Format("Invalid expression. ( expected")));
            }

            if (t.m_token == "(")
            {
                tokens.Dequeue();
                args.Add(Level0(ref tokens));
                t = tokens.Dequeue();
                // Between arguments only ',' may appear; any other token ends parsing with an
                // error.
                while (t.m_token != ")")
                {
                    if (t.m_token == ",")
                    {
                        args.Add(Level0(ref tokens));
                    }
                    else
                    {
                        throw (new GH_SyntaxException(String.Format("Invalid expression. (1519)")));
                    }
                    t = tokens.Dequeue();
                }
                return args;
            }
            throw (new GH_SyntaxException(string.Format("Invalid expression. Expected ( instead of " + t.m_token)));
        }
        #endregion
        #region Operators
        /// <summary>
        /// Returns the operand unchanged, whatever its type.
        /// </summary>
        protected GH_Variant Op_UnaryPlus(GH_Variant V)
        {
            return V;
        }

        /// <summary>
        /// Negates by type: a boolean is logically inverted, numbers and complex values change
        /// sign, a point is mirrored through the origin, and a plane is flipped, which swaps its X
        /// and Y axes and reverses Z.
        /// </summary>
        protected GH_Variant Op_UnaryMinus(GH_Variant V)
        {
            V.Evaluate();
            switch (V.Type)
            {
                case GH_VariantType.@bool: return new GH_Variant(!V._Bool);
                case GH_VariantType.@double: return new GH_Variant(-(double)V._Double);
                case GH_VariantType.@int: return new GH_Variant(-V._Int);
                case GH_VariantType.complex: return new GH_Variant(-V._Complex);
                case GH_VariantType.point: return new GH_Variant(new Point3d(-V._Point.X, -V._Point.Y, -V._Point.Z));
                case GH_VariantType.plane: Plane zPlane = V._Plane; zPlane.Flip(); return new GH_Variant(zPlane);
                default: throw (new GH_SyntaxException(String.Format("Operator - not defined for {0}", V.Type)));
            }
        }

        /// <summary>
        /// Factorial. A double is first rounded to the nearest Int64 by Convert, with halves going
        /// to the even neighbour, so 3.6! is 4! = 24 and 2.5! is 2! = 2. Zero and negative values
        /// raise a solver error.
        /// </summary>
        protected GH_Variant Op_UnaryBang(GH_Variant V)
        {
            V.Evaluate();
            Int64 Base = 0;
            switch (V.Type)
            {
                case GH_VariantType.@double: Base = Convert.ToInt64((double)V._Double); break;
                case GH_VariantType.@int: Base = Convert.ToInt64(V._Int); break;
                default: throw (new GH_SyntaxException(String.Format("Operator ! not defined for {0}", V.Type)));
            }
            if (Base <= 0) { throw (new GH_SolverException("Operator ! only defined for positive numbers")); }
            double E = 1;
            // The product is built in double from Base down to 1; for Base 1 the loop is skipped
            // and E stays 1.
            if (Base > 1) for (Int64 i = Base; i >= 1; i += -1) E *= i;
            // Results above Int32.MaxValue stay double: 12! = 479001600 comes back as an int, 13!
            // = 6227020800 as a double.
            if ((E > Int32.MaxValue) || Double.IsNaN(E))
            {
                return new GH_Variant(E);
            }
            else
            {
                return new GH_Variant(Convert.ToInt32(E));
            }
        }

        protected GH_Variant Op_UnaryImaginary(GH_Variant V)
        {
            V.Evaluate();
            if (V.IsNumeric)
            {
                return new GH_Variant(new Complex(0.0, (double)V._Double));
            }
            throw (new GH_SolverException("Operator i only defined for numeric values"));
        }

        /// <summary>
        /// Squares per type; a point has each coordinate squared separately, so (2,3,4)² is
        /// (4,9,16).
        /// </summary>
        protected GH_Variant Op_UnarySquare(GH_Variant V)
        {
            V.Evaluate();
            switch (V.Type)
            {
                case GH_VariantType.@double: return new GH_Variant(((double)V._Double) * ((double)V._Double));
                // The product is formed in double so it cannot wrap, and IntOrDouble keeps it an
                // int when it fits: 50000² = 2.5e9 exceeds Int32.MaxValue and stays double.
                case GH_VariantType.@int: return IntOrDouble(((double)V._Int) * V._Int);
                case GH_VariantType.complex: return new GH_Variant(V._Complex.Square());
                case GH_VariantType.point:
                    Point3d p = V._Point;
                    return new GH_Variant(new Point3d(Math.Pow(p.X, 2), Math.Pow(p.Y, 2), Math.Pow(p.Z, 2)));
                default: throw (new GH_SyntaxException(String.Format("Operator ² not defined for {0}", V.Type)));
            }
        }

        protected GH_Variant Op_UnaryCube(GH_Variant V)
        {
            V.Evaluate();
            switch (V.Type)
            {
                case GH_VariantType.@double: return new GH_Variant(((double)V._Double) * ((double)V._Double) * ((double)V._Double));
                case GH_VariantType.@int: return IntOrDouble(((double)V._Int) * V._Int * V._Int);
                case GH_VariantType.complex: return new GH_Variant(V._Complex.Square() * V._Complex);
                case GH_VariantType.point:
                    Point3d p = V._Point;
                    return new GH_Variant(new Point3d(Math.Pow(p.X, 3), Math.Pow(p.Y, 3), Math.Pow(p.Z, 3)));
                default: throw (new GH_SyntaxException(String.Format("Operator ³ not defined for {0}", V.Type)));
            }
        }

        /// <summary>
        /// Returns an int variant when the value fits into Int32, else the double; Convert.ToInt32
        /// rounds any fraction, though the callers here pass integral products.
        /// </summary>
        private static GH_Variant IntOrDouble(double d)
        {
            if (d > int.MaxValue || d < int.MinValue) return new GH_Variant(d);
            return new GH_Variant(Convert.ToInt32(d));
        }

        /// <summary>
        /// Converts degrees to radians, so 180° becomes π. As a Level5 postfix operator it binds
        /// before binary operators: 2*90° is 2·(π/2) = π.
        /// </summary>
        protected GH_Variant Op_UnaryDeg2Rad(GH_Variant V)
        {
            V.Evaluate();
            if (V.IsNumeric)
            {
                double dblVal = V._Double;
                return new GH_Variant(Math.PI * dblVal / 180.0);
            }
            throw (new GH_SyntaxException(String.Format("Operator ° not defined for {0}", V.Type)));
        }

        /// <summary>
        /// Returns a plane's origin as a point; every other type throws.
        /// </summary>
        protected GH_Variant Op_UnaryOComponent(GH_Variant V)
        {
            V.Evaluate();
            switch (V.Type)
            {
                case GH_VariantType.plane:
                    Plane p = V._Plane;
                    return new GH_Variant(new Point3d(p.Origin.X, p.Origin.Y, p.Origin.Z));
                default: throw (new GH_SyntaxException(String.Format("Operator [.o] not defined for {0}", V.Type)));
            }
        }

        /// <summary>
        /// A point gives its X coordinate as a double, a plane its X axis vector, a complex number
        /// its real part.
        /// </summary>
        protected GH_Variant Op_UnaryXComponent(GH_Variant V)
        {
            V.Evaluate();
            switch (V.Type)
            {
                case GH_VariantType.point: return new GH_Variant((V._Point.X));
                case GH_VariantType.plane: return new GH_Variant((V._Plane.XAxis));
                case GH_VariantType.complex: return new GH_Variant((V._Complex.Real));
                default: throw (new GH_SyntaxException(String.Format("Operator [.x] not defined for {0}", V.Type)));
            }
        }

        /// <summary>
        /// Like the X component: a point's Y coordinate, a plane's Y axis, a complex number's
        /// imaginary part.
        /// </summary>
        protected GH_Variant Op_UnaryYComponent(GH_Variant V)
        {
            V.Evaluate();
            switch (V.Type)
            {
                case GH_VariantType.point: return new GH_Variant((V._Point.Y));
                case GH_VariantType.plane: return new GH_Variant((V._Plane.YAxis));
                case GH_VariantType.complex: return new GH_Variant((V._Complex.Imaginary));
                default: throw (new GH_SyntaxException(String.Format("Operator [.y] not defined for {0}", V.Type)));
            }
        }

        /// <summary>
        /// Points and planes only; a complex value has no Z component here.
        /// </summary>
        protected GH_Variant Op_UnaryZComponent(GH_Variant V)
        {
            V.Evaluate();
            switch (V.Type)
            {
                case GH_VariantType.point: return new GH_Variant((V._Point.Z));
                case GH_VariantType.plane: return new GH_Variant((V._Plane.ZAxis));
                default: throw (new GH_SyntaxException(String.Format("Operator [.z] not defined for {0}", V.Type)));
            }
        }

        /// <summary>
        /// Booleans only; integers are not complemented bitwise by this operator.
        /// </summary>
        protected GH_Variant Op_UnaryNOT(GH_Variant V)
        {
            V.Evaluate();
            switch (V.Type)
            {
                case GH_VariantType.@bool: return (new GH_Variant(!V._Bool));
                default: throw (new GH_SyntaxException(String.Format("Operator Not not defined for {0}", V.Type)));
            }
        }

        /// <summary>
        /// Two numeric operands give a double through Math.Pow, even 2^3 = 8. If either side is
        /// complex, the other side's _Double becomes the real part of a complex number before
        /// Complex.Power. A point raised to a number raises each coordinate.
        /// </summary>
        protected GH_Variant Op_BinaryCircumflex(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.IsNumeric && B.IsNumeric)
            {
                return new GH_Variant(Math.Pow(A._Double, B._Double));
            }
            if (A.Type == GH_VariantType.complex || B.Type == GH_VariantType.complex)
            {
                Complex a = new Complex(0.0, 0.0), b = new Complex(0.0, 0.0);
                if (A.Type == GH_VariantType.complex) { a.Real = A._Complex.Real; a.Imaginary = A._Complex.Imaginary; } else { a.Real = A._Double; }
                if (B.Type == GH_VariantType.complex) { b.Real = B._Complex.Real; b.Imaginary = B._Complex.Imaginary; } else { b.Real = B._Double; }
                return new GH_Variant(a.Power(b));
            }
            if (A.Type == GH_VariantType.point && B.IsNumeric)
            {
                Point3d p = A._Point;
                double dbl = B._Double;
                return new GH_Variant(new Point3d(Math.Pow(p.X, dbl), Math.Pow(p.Y, dbl), Math.Pow(p.Z, dbl)));
            }

            throw (new GH_SyntaxException(String.Format("Operator ^ not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Two ints are summed in Int64 so overflow can be detected: 2147483647 + 1 = 2147483648
        /// exceeds Int32.MaxValue and comes back as a double. Mixed numeric pairs add as doubles,
        /// points add component-wise.
        /// </summary>
        protected GH_Variant Op_BinaryAddition(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if ((A.Type == GH_VariantType.@int) && (B.Type == GH_VariantType.@int))
            {
                Int64 S = Convert.ToInt64(A._Int) + B._Int;
                if (S > int.MaxValue)
                {
                    return new GH_Variant(Convert.ToDouble(S));
                }
                else
                {
                    if (S < int.MinValue)
                    {
                        return new GH_Variant(Convert.ToDouble(S));
                    }
                    else
                    {
                        return new GH_Variant(Convert.ToInt32(S));
                    }
                }
            }
            if (A.IsNumeric && B.IsNumeric)
            {
                return new GH_Variant(A._Double + B._Double);
            }
            if (A.Type == GH_VariantType.complex && B.Type == GH_VariantType.complex)
            {
                return new GH_Variant(A._Complex + B._Complex);
            }
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.point)
            {
                return new GH_Variant(A._Point + B._Point);
            }

            // Adding a point to a plane, in either order, replaces the plane's origin with the
            // point rather than offsetting it.
            if (A.Type == GH_VariantType.plane && B.Type == GH_VariantType.point)
            {
                Plane pl = A._Plane;
                pl.Origin = B._Point;
                return new GH_Variant(pl);
            }
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.plane)
            {
                Plane pl = B._Plane;
                pl.Origin = A._Point;
                return new GH_Variant(pl);
            }
            throw (new GH_SyntaxException(String.Format("Operator + not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Unlike addition there is no int path: 5 - 3 returns the double 2.
        /// </summary>
        protected GH_Variant Op_BinarySubtraction(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.IsNumeric && B.IsNumeric)
            {
                return new GH_Variant(A._Double - B._Double);
            }
            if (A.Type == GH_VariantType.complex && B.Type == GH_VariantType.complex)
            {
                return new GH_Variant(A._Complex - B._Complex);
            }
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.point)
            {
                return new GH_Variant(A._Point - B._Point);
            }

            // Plane minus point moves the plane's origin by the negated point coordinates and
            // leaves the axes unchanged.
            if (A.Type == GH_VariantType.plane && B.Type == GH_VariantType.point)
            {
                Plane pl = A._Plane;
                pl.OriginX -= B._Point.X;
                pl.OriginY -= B._Point.Y;
                pl.OriginZ -= B._Point.Z;
                return new GH_Variant(pl);
            }
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.plane)
            {
                Plane pl = B._Plane;
                pl.OriginX -= A._Point.X;
                pl.OriginY -= A._Point.Y;
                pl.OriginZ -= A._Point.Z;
                return new GH_Variant(pl);
            }
            throw (new GH_SyntaxException(String.Format("Operator - not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Numeric pairs multiply as doubles, a number scales each point coordinate in either
        /// order, and two points give their dot product as a double: (1,2,3)*(4,5,6) = 32.
        /// </summary>
        protected GH_Variant Op_BinaryMultiplication(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.IsNumeric && B.IsNumeric)
            {
                return new GH_Variant(A._Double * B._Double);
            }
            if (A.Type == GH_VariantType.complex && B.Type == GH_VariantType.complex)
            {
                return new GH_Variant(A._Complex * B._Complex);
            }
            if (A.IsNumeric && B.Type == GH_VariantType.point)
            {
                double dbl = A._Double; Point3d p = B._Point;
                return new GH_Variant(new Point3d(dbl * p.X, dbl * p.Y, dbl * p.Z));
            }
            if (A.Type == GH_VariantType.point && B.IsNumeric)
            {
                Point3d p = A._Point; double dbl = B._Double;
                return new GH_Variant(new Point3d(p.X * dbl, p.Y * dbl, p.Z * dbl));
            }
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.point)
            {
                Point3d p1 = A._Point, p2 = B._Point;
                double Dot = p1.X * p2.X + p1.Y * p2.Y + p1.Z * p2.Z;
                return new GH_Variant(Dot);
            }
            throw (new GH_SyntaxException(String.Format("Operator * not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Right-handed cross product of two point-typed vectors: (1,0,0) ┴ (0,1,0) = (0,0,1).
        /// </summary>
        protected GH_Variant Op_BinaryCrossProduct(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.point)
            {
                Point3d p1 = A._Point, p2 = B._Point;
                var CrossProduct = new Point3d(p1.Y * p2.Z - p2.Y * p1.Z, p1.Z * p2.X - p2.Z * p1.X, p1.X * p2.Y - p2.X * p1.Y);
                return new GH_Variant(CrossProduct);
            }
            throw (new GH_SyntaxException(
            String.Format("Operator × (vector crossproduct) not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// A zero numeric divisor raises a solver error instead of producing infinity.
        /// </summary>
        protected GH_Variant Op_BinaryDivision(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.IsNumeric && B.IsNumeric)
            {
                if (B._Double == 0.0) { throw (new GH_SolverException("Division by zero")); }
                return new GH_Variant(A._Double / B._Double);
            }
            if (A.Type == GH_VariantType.complex && B.Type == GH_VariantType.complex)
            {
                return new GH_Variant(A._Complex / B._Complex);
            }
            if (A.IsNumeric && B.Type == GH_VariantType.point)
            {
                double dbl = A._Double; Point3d p = B._Point;
                // A number divided by a point divides the number by each coordinate, so any zero
                // coordinate is rejected: 6/(1,2,3) = (6,3,2).
                if ((p.X == 0) | (p.Y == 0) | (p.Z == 0)) { throw (new GH_SolverException("Division by zero")); }
                return new GH_Variant(new Point3d(dbl / p.X, dbl / p.Y, dbl / p.Z));
            }
            if (A.Type == GH_VariantType.point && B.IsNumeric)
            {
                Point3d p = A._Point; double dbl = B._Double;
                if (dbl == 0.0) { throw (new GH_SolverException("Division by zero")); }
                return new GH_Variant(new Point3d(p.X / dbl, p.Y / dbl, p.Z / dbl));
            }
            throw (new GH_SyntaxException(String.Format("Operator / not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Both operands are read through _Int and divided as Int64, which truncates toward zero,
        /// and the quotient comes back as a double: 7 \ 2 gives 3 and -7 \ 2 gives -3.
        /// </summary>
        protected GH_Variant Op_BinaryIntegerDivision(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.IsNumeric && B.IsNumeric)
            {
                Int64 llA = Convert.ToInt64(A._Int);
                Int64 llB = Convert.ToInt64(B._Int);
                if (llB == 0) { throw (new GH_SolverException("Division by zero")); }
                return new GH_Variant(Convert.ToDouble(llA / llB));
            }
            throw (new GH_SyntaxException(String.Format("Operator \\ not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Uses the double remainder, which takes the dividend's sign: -7 % 3 is -1, and a zero
        /// divisor yields NaN rather than an error.
        /// </summary>
        protected GH_Variant Op_BinaryModulus(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.IsNumeric && B.IsNumeric)
            {
                return new GH_Variant(A._Double % B._Double);
            }
            throw (new GH_SyntaxException(string.Format("Operator Mod (%) not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Joins the _String forms of both operands; no type check is made here.
        /// </summary>
        protected GH_Variant Op_BinaryAmpersand(GH_Variant A, GH_Variant B)
        {
            return new GH_Variant(string.Format("{0}{1}", A._String, B._String));
        }

        /// <summary>
        /// Expresses a point in the plane's own coordinates through RemapToPlaneSpace, the inverse
        /// of Push.
        /// </summary>
        protected GH_Variant Op_BinaryPull(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (!(A.Type == GH_VariantType.point && B.Type == GH_VariantType.plane)) { throw (new GH_SyntaxException(String.Format("Operator ↓ not defined for {0} and {1}", A.Type, B.Type))); }
            Point3d p = A._Point;
            // The point is expressed in the plane's coordinate system, the inverse of push.
            Point3d q;
            B._Plane.RemapToPlaneSpace(p, out q);
            return new GH_Variant(q);
        }

        /// <summary>
        /// Maps plane coordinates back to world space with Plane.PointAt(x, y, z): pushing (1,2,3)
        /// into a world-aligned plane with origin (10,0,0) gives (11,2,3).
        /// </summary>
        protected GH_Variant Op_BinaryPush(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (!(A.Type == GH_VariantType.point && B.Type == GH_VariantType.plane)) { throw (new GH_SyntaxException(String.Format("Operator ↑ not defined for {0} and {1}", A.Type, B.Type))); }
            Point3d p = A._Point;
            p = B._Plane.PointAt(p.X, p.Y, p.Z);
            return new GH_Variant(p);
        }

        /// <summary>
        /// Euclidean distance between points, absolute difference between numbers (3 ↔ 5 = 2), and
        /// for a point paired with a plane the distance to the plane's origin.
        /// </summary>
        protected GH_Variant Op_BinaryDistance(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.point) { return new GH_Variant(A._Point.DistanceTo(B._Point)); }
            if (A.IsNumeric && B.IsNumeric)
            {
                double a = A._Double, b = B._Double;
                return new GH_Variant(Math.Abs(a - b));
            }
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.plane) { Point3d p = A._Point; return new GH_Variant(p.DistanceTo(B._Plane.Origin)); }
            if (A.Type == GH_VariantType.plane && B.Type == GH_VariantType.point) { Point3d p = B._Point; return new GH_Variant(p.DistanceTo(A._Plane.Origin)); }
            throw (new GH_SyntaxException(string.Format("Operator ↔ not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Angle in radians between two point-typed vectors; zero-length vectors raise a solver
        /// error.
        /// </summary>
        protected GH_Variant Op_BinaryAngle(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.Type == GH_VariantType.point && B.Type == GH_VariantType.point)
            {
                Point3d pA = A._Point, pB = B._Point;
                Vector3d vA = new Vector3d(pA.X, pA.Y, pA.Z), vB = new Vector3d(pB.X, pB.Y, pB.Z);
                if (vA.IsZero) { throw (new GH_SolverException("Operator Θ not defined for zero-length vectors")); }
                if (vB.IsZero) { throw (new GH_SolverException("Operator Θ not defined for zero-length vectors")); }
                vA.Unitize(); vB.Unitize();
                // Uses the chord between the two unit vectors: angle = 2·asin(|a−b|/2).
                // Perpendicular vectors give |a−b| = √2, so 2·asin(√2/2) = π/2; opposite vectors
                // give 2·asin(1) = π. The clamp keeps rounding from pushing the value past 1,
                // outside asin's domain.
                double dValue = (Math.Pow(vA.X - vB.X, 2) + Math.Pow(vA.Y - vB.Y, 2) + Math.Pow(vA.Z - vB.Z, 2));
                dValue = Math.Sqrt(dValue);
                dValue *= 0.5;
                dValue = Math.Max(dValue, -1.0);
                dValue = Math.Min(dValue, 1.0);
                return new GH_Variant(2 * Math.Asin(dValue));
            }
            throw (new GH_SyntaxException(string.Format("Operator Θ not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Booleans combine logically and ints bitwise, so 6 Λ 3 = 2; any other pairing throws.
        /// </summary>
        protected GH_Variant Op_BinaryAND(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.Type == GH_VariantType.@bool && B.Type == GH_VariantType.@bool)
            {
                return new GH_Variant(A._Bool && B._Bool);
            }
            if (A.Type == GH_VariantType.@int && B.Type == GH_VariantType.@int)
            {
                return new GH_Variant(A._Int & B._Int);
            }
            throw (new GH_SyntaxException(string.Format("Operator And not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Booleans combine logically and ints bitwise: 6 | 3 = 7.
        /// </summary>
        protected GH_Variant Op_BinaryOR(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.Type == GH_VariantType.@bool && B.Type == GH_VariantType.@bool)
            {
                return new GH_Variant(A._Bool | B._Bool);
            }
            if (A.Type == GH_VariantType.@int && B.Type == GH_VariantType.@int)
            {
                return new GH_Variant(A._Int | B._Int);
            }
            throw (new GH_SyntaxException(string.Format("Operator Or not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Booleans combine logically and ints bitwise: 6 ¿ 3 = 5.
        /// </summary>
        protected GH_Variant Op_BinaryXOR(GH_Variant A, GH_Variant B)
        {
            A.Evaluate(); B.Evaluate();
            if (A.Type == GH_VariantType.@bool && B.Type == GH_VariantType.@bool)
            {
                return new GH_Variant(A._Bool ^ B._Bool);
            }
            if (A.Type == GH_VariantType.@int && B.Type == GH_VariantType.@int)
            {
                return new GH_Variant(A._Int ^ B._Int);
            }
            throw (new GH_SyntaxException(string.Format("Operator Xor not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Values of the same type compare exactly, and null equals null. An int and a double
        /// compare as doubles, so 1 = 1.0 is true. Any other mixed pair, such as a string and a
        /// number, gives false rather than an error.
        /// </summary>
        protected GH_Variant Op_BinaryEquality(GH_Variant A, GH_Variant B)
        {
            // A and B are assumed to be evaluated already.
            if (A.Type == B.Type)
            {
                switch (A.Type)
                {
                    case GH_VariantType.@null: return new GH_Variant(true);
                    case GH_VariantType.@bool: return new GH_Variant((A._Bool == B._Bool));
                    case GH_VariantType.@double: return new GH_Variant((A._Double == B._Double));
                    case GH_VariantType.@int: return new GH_Variant((A._Int == B._Int));
                    case GH_VariantType.@string: return new GH_Variant((A._String == B._String));
                    case GH_VariantType.point:
                        Point3d pA = A._Point, pB = B._Point; return (new GH_Variant((pA.X == pB.X) && (pA.Y == pB.Y) && (pA.Z == pB.Z)));
                    case GH_VariantType.plane:
                        Plane plA = A._Plane, plB = B._Plane;
                        if (plA.Origin != plB.Origin) return new GH_Variant(false);
                        if (plA.XAxis != plB.XAxis) return new GH_Variant(false);
                        if (plA.YAxis != plB.YAxis) return new GH_Variant(false);
                        if (plA.ZAxis != plB.ZAxis) return new GH_Variant(false);
                        return new GH_Variant(true);
                }
            }

            // Hmm, types are not equal... need to do some converting first.
            if ((A.Type == GH_VariantType.@double | A.Type == GH_VariantType.@int) && (B.Type == GH_VariantType.@double | B.Type == GH_VariantType.@int))
            {
                double a = A._Double, b = B._Double;
                return new GH_Variant(a == b);
            }

            return new GH_Variant(false);
        }

        /// <summary>
        /// Doubles and points match within 1e-10 per value or coordinate, strings ignore case, and
        /// for planes the origins must lie within 1e-10 while each axis pair must be parallel
        /// within the 1e-5 rotation tolerance. Types this switch does not handle, booleans for
        /// example, fall back to exact equality.
        /// </summary>
        protected GH_Variant Op_BinaryNearEquality(GH_Variant A, GH_Variant B)
        {
            const double tolDist = 1e-10;
            const double tolRot = 1e-5;

            // A and B are assumed to be evaluated already.
            if (A.Type == B.Type)
            {
                switch (A.Type)
                {
                    case GH_VariantType.@double: return new GH_Variant((Math.Abs(A._Double - B._Double) < tolDist));
                    case GH_VariantType.@int: return new GH_Variant(A._Int == B._Int);
                    case GH_VariantType.@string: return new GH_Variant((A._String.Equals(B._String, StringComparison.OrdinalIgnoreCase)));
                    case GH_VariantType.point:
                        Point3d pA = A._Point, pB = B._Point;
                        double dX = Math.Abs(pA.X - pB.X), dY = Math.Abs(pA.Y - pB.Y), dZ = Math.Abs(pA.Z - pB.Z);
                        return new GH_Variant(dX < tolDist && dY < tolDist && dZ < tolDist);
                    case GH_VariantType.plane:
                        Plane plA = A._Plane, plB = B._Plane;
                        if (plA.Origin.DistanceTo(plB.Origin) > tolDist) return new GH_Variant(false);
                        // IsParallelTo returns 1 for parallel, -1 for antiparallel and 0
                        // otherwise, so an axis pointing the opposite way fails.
                        if (plA.XAxis.IsParallelTo(plB.XAxis, tolRot) != 1) return new GH_Variant(false);
                        if (plA.YAxis.IsParallelTo(plB.YAxis, tolRot) != 1) return new GH_Variant(false);
                        if (plA.ZAxis.IsParallelTo(plB.ZAxis, tolRot) != 1) return new GH_Variant(false);
                        return new GH_Variant(true);
                }
            }

            // Hmm, types are not equal... need to do some converting first.

            // ... only do number conversions, because they yield 'nearer' equality.
            if ((A.Type == GH_VariantType.@double | A.Type == GH_VariantType.@int) && (B.Type == GH_VariantType.@double | B.Type == GH_VariantType.@int))
            {
                return new GH_Variant((Math.Abs(A._Double - B._Double) < tolDist));
            }

            return Op_BinaryEquality(A, B);
        }

        /// <summary>
        /// Booleans order false before true, strings use string.CompareTo, and an int paired with a
        /// double compares as doubles. Two nulls give false; other pairings throw.
        /// </summary>
        protected GH_Variant Op_BinarySmallerThan(GH_Variant A, GH_Variant B)
        {
            // A and B are assumed to be evaluated already.
            if (A.Type == B.Type)
            {
                switch (A.Type)
                {
                    case GH_VariantType.@null: return new GH_Variant(false);
                    case GH_VariantType.@bool: return new GH_Variant((A._Bool != B._Bool) && (A._Bool == false));
                    case GH_VariantType.@double: return new GH_Variant((A._Double < B._Double));
                    case GH_VariantType.@int: return new GH_Variant((A._Int < B._Int));
                    case GH_VariantType.@string: return new GH_Variant((A._String.CompareTo(B._String)) < 0);
                }
            }

            // Hmm, types are not equal... need to do some converting first.
            if ((A.Type == GH_VariantType.@double | A.Type == GH_VariantType.@int) && (B.Type == GH_VariantType.@double | B.Type == GH_VariantType.@int))
            {
                return new GH_Variant((A._Double < B._Double));
            }
            throw (new GH_SyntaxException(string.Format("Operator < not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Mirror of Op_BinarySmallerThan with the comparison reversed; for booleans only true &gt;
        /// false holds.
        /// </summary>
        protected GH_Variant Op_BinaryLargerThan(GH_Variant A, GH_Variant B)
        {
            bool _bool = true;
            // A and B are assumed to be evaluated already.
            if (A.Type == B.Type)
            {
                switch (A.Type)
                {
                    case GH_VariantType.@null: return new GH_Variant(false);
                    case GH_VariantType.@bool: return new GH_Variant((A._Bool != B._Bool) && (A._Bool == _bool));
                    case GH_VariantType.@double: return new GH_Variant((A._Double > B._Double));
                    case GH_VariantType.@int: return new GH_Variant((A._Int > B._Int));
                    case GH_VariantType.@string: return new GH_Variant((A._String.CompareTo(B._String)) > 0);
                }
            }

            // Hmm, types are not equal... need to do some converting first.
            if ((A.Type == GH_VariantType.@double | A.Type == GH_VariantType.@int) && (B.Type == GH_VariantType.@double | B.Type == GH_VariantType.@int))
            {
                return new GH_Variant((A._Double > B._Double));
            }
            throw (new GH_SyntaxException(string.Format("Operator > not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Booleans use bool.CompareTo, which also orders false before true, so false ≤ true holds
        /// and so do two equal values.
        /// </summary>
        protected GH_Variant Op_BinarySmallerThanOrEqual(GH_Variant A, GH_Variant B)
        {
            // A and B are assumed to be evaluated already.
            if (A.Type == B.Type)
            {
                switch (A.Type)
                {
                    case GH_VariantType.@null: return new GH_Variant(false);
                    case GH_VariantType.@bool: return new GH_Variant(A._Bool.CompareTo(B._Bool) <= 0);
                    case GH_VariantType.@double: return new GH_Variant((A._Double <= B._Double));
                    case GH_VariantType.@int: return new GH_Variant((A._Int <= B._Int));
                    case GH_VariantType.@string: return new GH_Variant((A._String.CompareTo(B._String)) <= 0);
                }
            }

            // Hmm, types are not equal... need to do some converting first.
            if ((A.Type == GH_VariantType.@double | A.Type == GH_VariantType.@int) && (B.Type == GH_VariantType.@double | B.Type == GH_VariantType.@int))
            {
                return new GH_Variant((A._Double <= B._Double));
            }
            throw (new GH_SyntaxException(string.Format("Operator ≤ not defined for {0} and {1}", A.Type, B.Type)));
        }

        /// <summary>
        /// Mirror of Op_BinarySmallerThanOrEqual with the comparison reversed.
        /// </summary>
        protected GH_Variant Op_BinaryLargerThanOrEqual(GH_Variant A, GH_Variant B)
        {
            // A and B are assumed to be evaluated already.
            if (A.Type == B.Type)
            {
                switch (A.Type)
                {
                    case GH_VariantType.@null: return new GH_Variant(false);
                    case GH_VariantType.@bool: return new GH_Variant(A._Bool.CompareTo(B._Bool) >= 0);
                    case GH_VariantType.@double: return new GH_Variant((A._Double >= B._Double));
                    case GH_VariantType.@int: return new GH_Variant((A._Int >= B._Int));
                    case GH_VariantType.@string: return new GH_Variant((A._String.CompareTo(B._String)) >= 0);
                }
            }

            // Hmm, types are not equal... need to do some converting first.
            if ((A.Type == GH_VariantType.@double | A.Type == GH_VariantType.@int) && (B.Type == GH_VariantType.@double | B.Type == GH_VariantType.@int))
            {
                return new GH_Variant((A._Double >= B._Double));
            }
            throw (new GH_SyntaxException(string.Format("Operator ≥ not defined for {0} and {1}", A.Type, B.Type)));
        }
        #endregion
        /// <summary>
        /// Case-insensitive ordering for the variable dictionary: null sorts before any string, and
        /// otherwise the upper-invariant forms are compared with string.CompareTo.
        /// </summary>
        private class OrdinalIgnoreCaseComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    return -1;
                }
                if (y == null) return 1;
                return x.ToUpperInvariant().CompareTo(y.ToUpperInvariant());
            }
        }

        /// <summary>
        /// Mutable cursor shared by SolveSymbols and its handlers during one tokenization.
        /// </summary>
        private class GH_SymbolRange
        {
            /// <summary>
            /// Index where the token being built starts.
            /// </summary>
            public int m_start;
            /// <summary>
            /// Current position in the expression.
            /// </summary>
            public int m_index;
            /// <summary>
            /// True between an opening quote and its closing quote.
            /// </summary>
            public bool b_literal;
            /// <summary>
            /// True while a number token is open; cleared when the number ends.
            /// </summary>
            public bool b_numeric;
            /// <summary>
            /// A decimal point has been seen in the current number.
            /// </summary>
            public bool b_isbaseradix;
            /// <summary>
            /// A decimal point has been seen after the exponent letter.
            /// </summary>
            public bool b_ispowerradix;
            /// <summary>
            /// An exponent letter has been seen in the current number.
            /// </summary>
            public bool b_isscientific;
            /// <summary>
            /// Current row of m_state, 1-based; 1 is the idle state.
            /// </summary>
            public int m_lexstate = 1;
            /// <summary>
            /// Character-class column of m_state, 1-based.
            /// </summary>
            public int m_column = 1;

            public GH_SymbolRange()
            {
            }
        }

        /// <summary>
        /// Continue hands the current character to the next handler in SolveSymbols; ContinueDo
        /// means the handler has dealt with it and the loop restarts at the current index.
        /// </summary>
        private enum GH_SolverContinuation
        {
            Continue,
            ContinueDo,
            JumpToTokenizer,
            Abort
        }
    }
}
