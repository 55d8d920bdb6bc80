using System;
using System.Collections.Generic;
using System.Drawing;
using System.Timers;
using Eto.Forms;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Resources;
using Cursor = System.Windows.Forms.Cursor;
#if RHINOCOMMON
using Rhino;
#endif

namespace Grasshopper.GUI
{
  ///<summary>
  /// Represents a dialog window which can be used to edit expressions.
  /// </summary>
  public class GH_ExpressionEditor : Dialog<bool>
  {
    //CONST PARAMS
    const int spacing = 20;

    //SINGLETON ICON INSTANCES
    private static Bitmap icon_opAdd = null;
    private static Bitmap icon_opSub = null;
    private static Bitmap icon_opMul = null;
    private static Bitmap icon_opDiv = null;
    private static Bitmap icon_opInt = null;
    private static Bitmap icon_opAmp = null;
    private static Bitmap icon_opDot = null;
    private static Bitmap icon_opCrs = null;
    private static Bitmap icon_opUtz = null;
    private static Bitmap icon_opDis = null;
    private static Bitmap icon_opAng = null;
    private static Bitmap icon_opSqr = null;
    private static Bitmap icon_opCub = null;
    private static Bitmap icon_opPow = null;
    private static Bitmap icon_opFac = null;
    private static Bitmap icon_opDeg = null;
    private static Bitmap icon_opEql = null;
    private static Bitmap icon_opIql = null;
    private static Bitmap icon_opNql = null;
    private static Bitmap icon_opSta = null;
    private static Bitmap icon_opSte = null;
    private static Bitmap icon_opLta = null;
    private static Bitmap icon_opLte = null;
    private static Bitmap icon_opO = null;
    private static Bitmap icon_opX = null;
    private static Bitmap icon_opY = null;
    private static Bitmap icon_opZ = null;
    private static Bitmap icon_opR = null;
    private static Bitmap icon_opI = null;
    private static Bitmap icon_funcPrc = null;
    private static Bitmap icon_funcCpx = null;
    private static Bitmap icon_funcVec = null;
    private static Bitmap icon_funcCon = null;
    private static Bitmap icon_funcAve = null;
    private static Bitmap icon_funcHmn = null;
    private static Bitmap icon_funcGmn = null;
    private static Bitmap icon_funcSum = null;
    private static Bitmap icon_funcPrd = null;
    private static Bitmap icon_funcList = null;
    private static Bitmap icon_constE = null;
    private static Bitmap icon_constPi = null;
    private static Bitmap icon_constPhi = null;
    private static Bitmap icon_const1Over2 = null;
    private static Bitmap icon_const1Over3 = null;
    private static Bitmap icon_const1Over4 = null;
    private static Bitmap icon_const3Over4 = null;
    private static Bitmap icon_constUnitX = null;
    private static Bitmap icon_constUnitY = null;
    private static Bitmap icon_constUnitZ = null;

    //FUNCTION ICON AREAS
    internal Rectangle rec_opAdd = Rectangle.Empty;
    internal Rectangle rec_opSub = Rectangle.Empty;
    internal Rectangle rec_opMul = Rectangle.Empty;
    internal Rectangle rec_opDiv = Rectangle.Empty;
    internal Rectangle rec_opInt = Rectangle.Empty;
    internal Rectangle rec_opAmp = Rectangle.Empty;
    internal Rectangle rec_opDot = Rectangle.Empty;
    internal Rectangle rec_opCrs = Rectangle.Empty;
    internal Rectangle rec_opUtz = Rectangle.Empty;
    internal Rectangle rec_opDis = Rectangle.Empty;
    internal Rectangle rec_opAng = Rectangle.Empty;
    internal Rectangle rec_opSqr = Rectangle.Empty;
    internal Rectangle rec_opCub = Rectangle.Empty;
    internal Rectangle rec_opPow = Rectangle.Empty;
    internal Rectangle rec_opFac = Rectangle.Empty;
    internal Rectangle rec_opDeg = Rectangle.Empty;
    internal Rectangle rec_opEql = Rectangle.Empty;
    internal Rectangle rec_opIql = Rectangle.Empty;
    internal Rectangle rec_opNql = Rectangle.Empty;
    internal Rectangle rec_opSta = Rectangle.Empty;
    internal Rectangle rec_opSte = Rectangle.Empty;
    internal Rectangle rec_opLta = Rectangle.Empty;
    internal Rectangle rec_opLte = Rectangle.Empty;
    internal Rectangle rec_opO = Rectangle.Empty;
    internal Rectangle rec_opX = Rectangle.Empty;
    internal Rectangle rec_opY = Rectangle.Empty;
    internal Rectangle rec_opZ = Rectangle.Empty;
    internal Rectangle rec_opR = Rectangle.Empty;
    internal Rectangle rec_opI = Rectangle.Empty;
    internal Rectangle rec_funcPrc = Rectangle.Empty;
    internal Rectangle rec_funcCpx = Rectangle.Empty;
    internal Rectangle rec_funcVec = Rectangle.Empty;
    internal Rectangle rec_funcCon = Rectangle.Empty;
    internal Rectangle rec_funcAve = Rectangle.Empty;
    internal Rectangle rec_funcHmn = Rectangle.Empty;
    internal Rectangle rec_funcGmn = Rectangle.Empty;
    internal Rectangle rec_funcSum = Rectangle.Empty;
    internal Rectangle rec_funcPrd = Rectangle.Empty;
    internal Rectangle rec_funcList = Rectangle.Empty;
    internal Rectangle rec_constE = Rectangle.Empty;
    internal Rectangle rec_constPi = Rectangle.Empty;
    internal Rectangle rec_constPhi = Rectangle.Empty;
    internal Rectangle rec_const1Over2 = Rectangle.Empty;
    internal Rectangle rec_const1Over3 = Rectangle.Empty;
    internal Rectangle rec_const1Over4 = Rectangle.Empty;
    internal Rectangle rec_const3Over4 = Rectangle.Empty;
    internal Rectangle rec_constUnitX = Rectangle.Empty;
    internal Rectangle rec_constUnitY = Rectangle.Empty;
    internal Rectangle rec_constUnitZ = Rectangle.Empty;

    #region contruct / dispose
    ///<summary>
    /// Initializes a new instance of the <see cref="GH_ExpressionEditor"/> form class.
    ///</summary>
    public GH_ExpressionEditor()
    {
      m_toolTipTimer = new System.Timers.Timer(500);
      InitializeComponent();

      UnLoad += GH_ExpressionEditor_HandleDestroyed;
      LoadComplete += GH_ExpressionEditor_Load;
      SizeChanged += GH_ExpressionEditor_SizeChanged;
    }

    private void GH_ExpressionEditor_Load(object sender, EventArgs e) {
      LayoutAllPanels();

      // Populate variable viewer.
      if (m_variables.Count == 0) {
        txtVariables.Append(Environment.NewLine + "no external variables defined…", false);
      } else {
        int lng = 0;
        foreach (var k in m_variables.Keys) {
          lng = Math.Max(lng, k.Length);
        }
        lng += 1;

        foreach (var k in m_variables.Keys) {
          var tn = TypeToName(m_variables[k].Type);
          var sp = new string(' ', Math.Max(1, lng - k.Length));
          txtVariables.Append(string.Format("{0}:{1}{2}", k, sp, tn) + Environment.NewLine, false);
        }
        txtVariables.Text = txtVariables.Text.TrimEnd(Environment.NewLine.ToCharArray());
      }

      // Disable 'preview' button
      btnPreview.Visible = m_previewDelegate != null;
      TryParseExpression();
    }

    private void GH_ExpressionEditor_HandleDestroyed(object sender, EventArgs e)
    {
      if (m_toolTipTimer != null)
      {
        m_toolTipTimer.Stop();
        m_toolTipTimer.Dispose();
        m_toolTipTimer = null;
      }
    }
    #endregion

    string TypeToName(GH_VariantType type)
    {
      switch (type)
      {
        case GH_VariantType.@null:
          return "Null";
        case GH_VariantType.@bool:
          return "Boolean";
        case GH_VariantType.@int:
          return "Integer";
        case GH_VariantType.@double:
          return "Number";
        case GH_VariantType.@complex:
          return "Complex Number";
        case GH_VariantType.@string:
          return "String";
        case GH_VariantType.point:
          return "Point or Vector";
        case GH_VariantType.plane:
          return "Plane";
      }
      return "Unknown type";
    }

    #region delegate
    ///<summary>
    /// Describes a delegate function that is used to perform 
    /// expression preview on-demand.
    ///</summary>
    /// <param name="nExpression">Expression to preview.</param>
    public delegate void GH_PreviewExpression(string nExpression);
    #endregion

    #region properties
    /// <summary>
    /// Gets or sets the preview delegate.
    /// Each time the preview button is pressed, the PreviewDelegate is invoked,
    /// with the current text in the expression box.
    /// </summary>
    public GH_PreviewExpression PreviewDelegate
    {
      get { return m_previewDelegate; }
      set { m_previewDelegate = value; }
    }

    ///<summary>
    /// Gets or sets the content of the expression in the text box.
    ///</summary>
    public string Expression
    {
      get
      {
        string content = this.txtExpression.Text;
        return GH_ExpressionSyntaxWriter.RewriteForGraphicInterface(content);
      }
      set
      {
        this.txtExpression.Text = GH_ExpressionSyntaxWriter.RewriteForGraphicInterface(value);
      }
    }

    /// <summary>
    /// Gets the variables associated with this Expression Interface.
    /// </summary>
    public Dictionary<string, GH_Variant> Variables
    {
      get { return m_variables; }
    }
    #endregion

    #region methods

    void TryParseExpression()
    {
      var parser = new GH_ExpressionParser();
      foreach (var k in m_variables.Keys)
      {
        try
        {
          parser.AddVariableEx(k, m_variables[k]);
        }
        catch (Exception)
        {
        }
      }

      int location = 0;
      // 1. Check balanced parenthesis.
      if (GH_ExpressionParser.BalancedCharTest(Expression, '(', ')', ref location) == false)
      {
        txtErrors.Text = string.Format("Parenthesis error at location: {0}", location);
        return;
      }

      if (GH_ExpressionParser.BalancedCharTest(Expression, '{', '}', ref location) == false)
      {
        txtErrors.Text = string.Format("Curly bracket error at location: {0}", location);
        return;
      }

      if (GH_ExpressionParser.BalancedCharTest(Expression, '[', ']', ref location) == false)
      {
        txtErrors.Text = string.Format("Square bracket error at location: {0}", location);
        return;
      }

      // Attempt evaluation.
      try
      {
        var expression = txtExpression.Text;
        expression = GH_ExpressionSyntaxWriter.RewriteAll(expression);

        var evaluated = parser.Evaluate(expression);
        if (evaluated == null || evaluated.Type.Equals(GH_VariantType.@null))
        {
          txtErrors.Text = "Expression did not return a value…";
        }
        else
        {
          txtErrors.Text = "No syntax errors detected in expression…";
        }
      }
      catch (GH_SyntaxException e)
      {
        txtErrors.Text = string.Format("Syntax error: {0}", e.Message);
      }
      catch (GH_SolverException e)
      {
        txtErrors.Text = string.Format("Solver error: {0}", e.Message);
        txtErrors.Text = "No syntax errors detected in expression…";
      }
      catch (Exception e)
      {
        txtErrors.Text = string.Format("Unhandled error: {0}", e.Message);
        txtErrors.Text = "No syntax errors detected in expression…";
      }
    }

    private void txtExpression_LostFocus(object sender, EventArgs e)
    {
      RewriteExpression();
    }

    private void txtExpression_TextChanged(object sender, EventArgs e)
    {
      // Remove line feeds.
      if (txtExpression.Text.IndexOfAny(new char[] { '\n', '\r' }) >= 0)
        txtExpression.Text = txtExpression.Text.Replace("\r", string.Empty).Replace("\n", string.Empty);
      TryParseExpression();
    }

    void EnsureButtonImages()
    {
      if (icon_constE != null)
      {
        return;
      }

      icon_constE = Res_Expression.Constant_E;
      icon_constPi = Res_Expression.Constant_Pi;
      icon_constPhi = Res_Expression.Constant_Phi;
      icon_const1Over2 = Res_Expression.Constant_OneOverTwo;
      icon_const1Over3 = Res_Expression.Constant_OneOverThree;
      icon_const1Over4 = Res_Expression.Constant_OneOverFour;
      icon_const3Over4 = Res_Expression.Constant_ThreeOverfour;
      icon_constUnitX = Res_Expression.Constant_UnitXVector;
      icon_constUnitY = Res_Expression.Constant_UnitYVector;
      icon_constUnitZ = Res_Expression.Constant_UnitZVector;

      icon_opAdd = Res_Expression.Operator_Addition;
      icon_opSub = Res_Expression.Operator_Subtraction;
      icon_opMul = Res_Expression.Operator_Multiplication;
      icon_opDiv = Res_Expression.Operator_Division;
      icon_opInt = Res_Expression.Operator_IntegerDivision;
      icon_opAmp = Res_Expression.Operator_Concatenation;
      icon_opCrs = Res_Expression.Operator_CrossProduct;
      icon_opDot = Res_Expression.Operator_DotProduct;
      icon_opUtz = Res_Expression.Operator_Unitize;
      icon_opDis = Res_Expression.Operator_Distance;
      icon_opAng = Res_Expression.Operator_VectorAngle;
      icon_opSqr = Res_Expression.Operator_Square;
      icon_opCub = Res_Expression.Operator_Cube;
      icon_opPow = Res_Expression.Operator_Power;
      icon_opFac = Res_Expression.Operator_Factorial;
      icon_opDeg = Res_Expression.Operator_DegreeSymbol;
      icon_opEql = Res_Expression.Operator_Equality;
      icon_opIql = Res_Expression.Operator_Inequality;
      icon_opNql = Res_Expression.Operator_NearEquality;
      icon_opSta = Res_Expression.Operator_SmallerThan;
      icon_opSte = Res_Expression.Operator_SmallerThanOrEqual;
      icon_opLta = Res_Expression.Operator_LargerThan;
      icon_opLte = Res_Expression.Operator_LargerThanOrEqual;
      icon_opO = Res_Expression.Operator_OComponent;
      icon_opX = Res_Expression.Operator_XComponent;
      icon_opY = Res_Expression.Operator_YComponent;
      icon_opZ = Res_Expression.Operator_ZComponent;
      icon_opR = Res_Expression.Operator_RealComponent;
      icon_opI = Res_Expression.Operator_ImaginaryComponent;

      icon_funcPrc = Res_Expression.Operator_Precedence;
      icon_funcCpx = Res_Expression.Operator_ImaginaryCreate;
      icon_funcVec = Res_Expression.Operator_VectorCreate;
      icon_funcCon = Res_Expression.Function_Conditional;
      icon_funcAve = Res_Expression.Function_ArithmeticMean;
      icon_funcHmn = Res_Expression.Function_HarmonicMean;
      icon_funcGmn = Res_Expression.Function_GeometricMean;
      icon_funcSum = Res_Expression.Function_NArySummation;
      icon_funcPrd = Res_Expression.Function_NAryProduct;
      icon_funcList = Res_Expression.Function_List;
    }

    int ButtonStart()
    {
      var pt = Eto.Drawing.Point.Round(txtExpression.PointToScreen(Eto.Drawing.PointF.Empty));
      return this.panelOperators.PointToClient(new System.Drawing.Point(pt.X, pt.Y)).X;
    }

    Rectangle AppendRec(Rectangle @base, int width = 0, int padding = 0)
    {
      if (width <= 0) { width = @base.Width; }
      @base.X = @base.Right + padding;
      @base.Width = width;
      return @base;
    }

    private void GH_ExpressionEditor_SizeChanged(object sender, EventArgs e)
    {
      LayoutAllPanels();
    }

    void LayoutAllPanels()
    {
      LayoutConstantPanel();
      LayoutOperatorPanel();
      LayoutFunctionPanel();
      LayoutConstructPanel();
    }

    void LayoutConstantPanel()
    {
      EnsureButtonImages();

      var start = ButtonStart();

      this.rec_constE = new Rectangle(0, 0, this.panelConstants.Height, this.panelConstants.Height);
      this.rec_constE.X = start;
      this.rec_constPi = AppendRec(this.rec_constE, padding: 0);
      this.rec_constPhi = AppendRec(this.rec_constPi, padding: 0);
      this.rec_const1Over2 = AppendRec(this.rec_constPhi, padding: spacing);
      this.rec_const1Over3 = AppendRec(this.rec_const1Over2, padding: 0);
      this.rec_const1Over4 = AppendRec(this.rec_const1Over3, padding: 0);
      this.rec_const3Over4 = AppendRec(this.rec_const1Over4, padding: 0);
      this.rec_constUnitX = AppendRec(this.rec_const3Over4, padding: spacing);
      this.rec_constUnitY = AppendRec(this.rec_constUnitX, padding: 0);
      this.rec_constUnitZ = AppendRec(this.rec_constUnitY, padding: 0);
    }

    void LayoutOperatorPanel()
    {
      EnsureButtonImages();

      var start = ButtonStart();

      this.rec_opAdd = new Rectangle(0, 0, this.panelOperators.Height, this.panelOperators.Height);
      this.rec_opAdd.X = start;
      this.rec_opSub = AppendRec(this.rec_opAdd, padding: 0);
      this.rec_opMul = AppendRec(this.rec_opSub, padding: 0);
      this.rec_opDiv = AppendRec(this.rec_opMul, padding: 0);
      this.rec_opInt = AppendRec(this.rec_opDiv, padding: 0);
      this.rec_opSqr = AppendRec(this.rec_opInt, padding: spacing);
      this.rec_opCub = AppendRec(this.rec_opSqr, padding: 0);
      this.rec_opPow = AppendRec(this.rec_opCub, padding: 0);
      this.rec_opAmp = AppendRec(this.rec_opPow, padding: spacing);
      this.rec_opDeg = AppendRec(this.rec_opAmp, padding: 0);
      this.rec_opFac = AppendRec(this.rec_opDeg, padding: 0);
      this.rec_opDot = AppendRec(this.rec_opFac, padding: spacing);
      this.rec_opCrs = AppendRec(this.rec_opDot, padding: 0);
      this.rec_opDis = AppendRec(this.rec_opCrs, padding: 0);
      this.rec_opAng = AppendRec(this.rec_opDis, padding: 0);
      this.rec_opUtz = AppendRec(this.rec_opAng, padding: 0);
    }

    void LayoutFunctionPanel()
    {
      EnsureButtonImages();

      var start = ButtonStart();
      this.rec_funcCon = new Rectangle(0, 0, this.panelFunctions.Height, this.panelFunctions.Height);
      this.rec_funcCon.X = start;
      this.rec_funcPrc = AppendRec(this.rec_funcCon, padding: 0);
      this.rec_funcVec = AppendRec(this.rec_funcPrc, width: icon_funcVec.Width, padding: 0);
      this.rec_funcCpx = AppendRec(this.rec_funcVec, width: icon_funcCpx.Width, padding: 0);
      this.rec_funcSum = AppendRec(this.rec_funcCpx, width: icon_funcSum.Width, padding: spacing);
      this.rec_funcPrd = AppendRec(this.rec_funcSum, width: icon_funcPrd.Width, padding: 0);
      this.rec_funcAve = AppendRec(this.rec_funcPrd, width: icon_funcAve.Width, padding: 0);
      this.rec_funcHmn = AppendRec(this.rec_funcAve, width: icon_funcHmn.Width, padding: 0);
      this.rec_funcGmn = AppendRec(this.rec_funcHmn, width: icon_funcGmn.Width, padding: 0);

      this.rec_funcList = this.rec_funcCon;
      this.rec_funcList.Width = icon_funcList.Width + 2;
      this.rec_funcList.X = this.panelFunctions.Right - this.rec_funcList.Width;
    }

    void LayoutConstructPanel()
    {
      EnsureButtonImages();

      var start = ButtonStart();
      this.rec_opEql = new Rectangle(0, 0, this.panelConstructs.Height, this.panelConstructs.Height);
      this.rec_opEql.X = start;
      this.rec_opIql = AppendRec(this.rec_opEql, padding: 0);
      this.rec_opNql = AppendRec(this.rec_opIql, padding: 0);
      this.rec_opSta = AppendRec(this.rec_opNql, padding: 0);
      this.rec_opLta = AppendRec(this.rec_opSta, padding: 0);
      this.rec_opSte = AppendRec(this.rec_opLta, padding: 0);
      this.rec_opLte = AppendRec(this.rec_opSte, padding: 0);
      this.rec_opX = AppendRec(this.rec_opLte, padding: spacing);
      this.rec_opY = AppendRec(this.rec_opX, padding: 0);
      this.rec_opZ = AppendRec(this.rec_opY, padding: 0);
      this.rec_opO = AppendRec(this.rec_opZ, padding: 0);
      this.rec_opR = AppendRec(this.rec_opO, padding: 0);
      this.rec_opI = AppendRec(this.rec_opR, padding: 0);
    }

    void DrawToolbarText(Graphics g, string text, Rectangle firstBox)
    {
      Rectangle header = new Rectangle(2, firstBox.Y, firstBox.X - 2, firstBox.Height);
      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Near;
      format.LineAlignment = StringAlignment.Center;
      format.Trimming = StringTrimming.EllipsisCharacter;
      format.FormatFlags = StringFormatFlags.NoWrap;
      SolidBrush brush = new SolidBrush(SystemColors.WindowText);
      g.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;

      g.DrawString(text, SystemFonts.DefaultFont, brush, header, format);

      brush.Dispose();
      format.Dispose();
    }

    void DrawToolbarButton(Graphics g, Rectangle rec, Bitmap icon, bool highlight)
    {
      Rectangle highlight_rec = rec;
      highlight_rec.Width--;
      highlight_rec.Height--;
      highlight_rec.Inflate(-2, -2);

      if (highlight)
      {
        Brush hb = GH_GraphicsUtil.HighlightBrush();
        g.FillRectangle(hb, highlight_rec);
        hb.Dispose();
      }

      GH_GraphicsUtil.RenderCenteredIcon(g, rec, icon);

      if (highlight)
      {
        Pen hp = GH_GraphicsUtil.HighlightPen();
        g.DrawRectangle(hp, highlight_rec);
        hp.Dispose();
      }
    }

    void DrawToolbarSeparator(Graphics G, Rectangle r0, Rectangle r1)
    {
      int cen = Convert.ToInt32(0.5 * (r0.Right + r1.Left));
      GH_GraphicsUtil.EtchFadingVertical(G, r0.Top, r0.Bottom, cen, 200, 80);
    }

    private void panel_MouseEnter(object sender, EventArgs e)
    {
      (sender as System.Windows.Forms.Control).Invalidate();
    }

    private void panel_MouseLeave(object sender, EventArgs e)
    {
      (sender as System.Windows.Forms.Control).Invalidate();
      if (m_toolTipTimer != null) m_toolTipTimer.Stop();
    }

    private void panel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      var panel = sender as System.Windows.Forms.Control;
      panel.Invalidate();

      if (m_toolTipPoint == System.Windows.Forms.Cursor.Position) { return; }

      //Cancel tool tip when moving away from initial point
      if (GH_Tooltip.IsOwner(this.ToSwf())) { GH_Tooltip.Clear(); }

      m_toolTipPoint = System.Windows.Forms.Cursor.Position;

      if (m_toolTipTimer != null)
      {
        m_toolTipTimer.Stop();
        m_toolTipTimer.Start();
      }
    }

    private void panelConstants_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      this.DrawToolbarText(e.Graphics, "Constants", this.rec_constE);

      var cursor = this.panelConstants.PointToClient(System.Windows.Forms.Cursor.Position);
      this.DrawToolbarButton(e.Graphics, this.rec_constE, icon_constE, this.rec_constE.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_constPi, icon_constPi, this.rec_constPi.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_constPhi, icon_constPhi, this.rec_constPhi.Contains(cursor));
      this.DrawToolbarSeparator(e.Graphics, this.rec_constPhi, this.rec_const1Over2);
      this.DrawToolbarButton(e.Graphics, this.rec_const1Over2, icon_const1Over2, this.rec_const1Over2.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_const1Over3, icon_const1Over3, this.rec_const1Over3.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_const1Over4, icon_const1Over4, this.rec_const1Over4.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_const3Over4, icon_const3Over4, this.rec_const3Over4.Contains(cursor));
      this.DrawToolbarSeparator(e.Graphics, this.rec_const3Over4, this.rec_constUnitX);
      this.DrawToolbarButton(e.Graphics, this.rec_constUnitX, icon_constUnitX, this.rec_constUnitX.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_constUnitY, icon_constUnitY, this.rec_constUnitY.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_constUnitZ, icon_constUnitZ, this.rec_constUnitZ.Contains(cursor));
    }

    private void panelOperators_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      this.DrawToolbarText(e.Graphics, "Operators", this.rec_opAdd);
      var cursor = this.panelOperators.PointToClient(System.Windows.Forms.Cursor.Position);

      this.DrawToolbarButton(e.Graphics, this.rec_opAdd, icon_opAdd, this.rec_opAdd.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opSub, icon_opSub, this.rec_opSub.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opMul, icon_opMul, this.rec_opMul.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opDiv, icon_opDiv, this.rec_opDiv.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opInt, icon_opInt, this.rec_opInt.Contains(cursor));
      this.DrawToolbarSeparator(e.Graphics, this.rec_opInt, this.rec_opSqr);
      this.DrawToolbarButton(e.Graphics, this.rec_opSqr, icon_opSqr, this.rec_opSqr.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opCub, icon_opCub, this.rec_opCub.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opPow, icon_opPow, this.rec_opPow.Contains(cursor));
      this.DrawToolbarSeparator(e.Graphics, this.rec_opPow, this.rec_opAmp);
      this.DrawToolbarButton(e.Graphics, this.rec_opAmp, icon_opAmp, this.rec_opAmp.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opDeg, icon_opDeg, this.rec_opDeg.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opFac, icon_opFac, this.rec_opFac.Contains(cursor));
      this.DrawToolbarSeparator(e.Graphics, this.rec_opFac, this.rec_opDot);
      this.DrawToolbarButton(e.Graphics, this.rec_opDot, icon_opDot, this.rec_opDot.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opCrs, icon_opCrs, this.rec_opCrs.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opDis, icon_opDis, this.rec_opDis.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opAng, icon_opAng, this.rec_opAng.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opUtz, icon_opUtz, this.rec_opUtz.Contains(cursor));
    }

    private void panelFunctions_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      this.DrawToolbarText(e.Graphics, "Functions", this.rec_opAdd);
      var cursor = this.panelFunctions.PointToClient(System.Windows.Forms.Cursor.Position);
      this.DrawToolbarButton(e.Graphics, this.rec_funcCon, icon_funcCon, this.rec_funcCon.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_funcPrc, icon_funcPrc, this.rec_funcPrc.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_funcVec, icon_funcVec, this.rec_funcVec.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_funcCpx, icon_funcCpx, this.rec_funcCpx.Contains(cursor));
      this.DrawToolbarSeparator(e.Graphics, this.rec_funcCpx, this.rec_funcSum);
      this.DrawToolbarButton(e.Graphics, this.rec_funcSum, icon_funcSum, this.rec_funcSum.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_funcPrd, icon_funcPrd, this.rec_funcPrd.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_funcAve, icon_funcAve, this.rec_funcAve.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_funcHmn, icon_funcHmn, this.rec_funcHmn.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_funcGmn, icon_funcGmn, this.rec_funcGmn.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_funcList, icon_funcList, this.rec_funcList.Contains(cursor));
    }

    private void panelConstructs_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      this.DrawToolbarText(e.Graphics, "Operators", this.rec_opEql);
      var cursor = this.panelConstructs.PointToClient(System.Windows.Forms.Cursor.Position);
      this.DrawToolbarButton(e.Graphics, this.rec_opEql, icon_opEql, this.rec_opEql.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opIql, icon_opIql, this.rec_opIql.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opNql, icon_opNql, this.rec_opNql.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opSta, icon_opSta, this.rec_opSta.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opLta, icon_opLta, this.rec_opLta.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opSte, icon_opSte, this.rec_opSte.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opLte, icon_opLte, this.rec_opLte.Contains(cursor));
      this.DrawToolbarSeparator(e.Graphics, this.rec_opLte, this.rec_opX);
      this.DrawToolbarButton(e.Graphics, this.rec_opX, icon_opX, this.rec_opX.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opY, icon_opY, this.rec_opY.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opZ, icon_opZ, this.rec_opZ.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opO, icon_opO, this.rec_opO.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opR, icon_opR, this.rec_opR.Contains(cursor));
      this.DrawToolbarButton(e.Graphics, this.rec_opI, icon_opI, this.rec_opI.Contains(cursor));
    }

    void InsertText(string text, bool overwrite)
    {
      var sel = this.txtExpression.Selection;
      var content = this.txtExpression.Text;

      if (overwrite)
      {
        this.txtExpression.Text = content.Substring(0, sel.Start) + text + content.Substring(sel.End + 1);

        if (sel.End < sel.Start)
          this.txtExpression.Selection = new Range<int>(sel.Start + text.Length, sel.Start + text.Length - 1);
        else
          this.txtExpression.Selection = sel.WithEnd(sel.Start + text.Length - 1);
      }
      else
      {
        // insert
        this.txtExpression.Text = content.Substring(0, sel.Start) + text + content.Substring(sel.Start);
        this.txtExpression.Selection = new Range<int>(sel.Start, sel.Start - 1);
      }
      this.txtExpression.Focus();
      TryParseExpression();
    }

    void InsertText(string nTextLeft, string nTextRight, bool OverwriteSelection)
    {
      var sel = this.txtExpression.Selection;
      var content = this.txtExpression.Text;

      if (OverwriteSelection)
      {
        this.txtExpression.Text = content.Substring(0, sel.Start)
          + nTextLeft + nTextRight + content.Substring(sel.End + 1);

        this.txtExpression.Selection = sel.WithEnd(sel.Start + nTextLeft.Length + nTextRight.Length - 1);

      }
      else if (sel.Length() == 0)
      {
        this.txtExpression.Text = content.Substring(0, sel.Start)
          + nTextLeft + nTextRight + content.Substring(sel.Start);

        this.txtExpression.Selection = new Range<int>(sel.Start + nTextLeft.Length, sel.Start + nTextLeft.Length - 1);
      }
      else
      {
        //Nice problem: get text inside of selection, and attach wrappers to it.
        this.txtExpression.Text = content.Substring(0, sel.Start)
          + nTextLeft + content.Substring(sel.Start, sel.Length())
          + nTextRight + content.Substring(sel.Start + sel.Length());

        this.txtExpression.Selection = sel.WithEnd(sel.End + nTextLeft.Length + nTextRight.Length);
      }
      this.txtExpression.Focus();
      TryParseExpression();
    }

    void RewriteExpression()
    {
      var sel = this.txtExpression.Selection;
      var cnt = this.txtExpression.Text;

      var m1 = GH_ExpressionSyntaxWriter.RewriteForGraphicInterface(cnt);
      if (cnt != m1)
      {
        this.txtExpression.Text = m1;
        this.txtExpression.Selection = new Range<int>(sel.Start);
      }
    }

    private void panelConstants_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      var location = e.Location;
      if (this.rec_constE.Contains(location))
        this.InsertText("e", true);
      if (this.rec_constPi.Contains(location))
        this.InsertText("π", true);
      if (this.rec_constPhi.Contains(location))
        this.InsertText("φ", true);

      if (this.rec_const1Over2.Contains(location))
        this.InsertText("½", true);
      if (this.rec_const1Over3.Contains(location))
        this.InsertText("⅓", true);
      if (this.rec_const1Over4.Contains(location))
        this.InsertText("¼", true);
      if (this.rec_const3Over4.Contains(location))
        this.InsertText("¾", true);

      if (this.rec_constUnitX.Contains(location))
        this.InsertText("UnitX", true);
      if (this.rec_constUnitY.Contains(location))
        this.InsertText("UnitY", true);
      if (this.rec_constUnitZ.Contains(location))
        this.InsertText("UnitZ", true);
    }

    private void panelFunction_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      var location = e.Location;
      var replace = this.txtExpression.Selection.Length() == 0;

      if (this.rec_funcCon.Contains(location))
      {
        if (replace) this.InsertText("If(condition, true, false)", false);
        else this.InsertText("If(", ")", false);
      }
      if (this.rec_funcPrc.Contains(location))
      {
        this.InsertText("(", ")", false);
      }
      if (this.rec_funcVec.Contains(location))
      {
        if (replace) this.InsertText("{x,y,z}", false);
        else this.InsertText("{", "}", false);
      }
      if (this.rec_funcCpx.Contains(location))
      {
        if (replace) this.InsertText("{real, imaginary}", false);
        else this.InsertText("{", "}", false);
      }
      if (this.rec_funcSum.Contains(location))
        this.InsertText("∑(", ")", false);
      if (this.rec_funcPrd.Contains(location))
        this.InsertText("∏(", ")", false);
      if (this.rec_funcAve.Contains(location))
        this.InsertText("Ā(", ")", false);
      if (this.rec_funcHmn.Contains(location))
        this.InsertText("Ū(", ")", false);
      if (this.rec_funcGmn.Contains(location))
        this.InsertText("Ġ(", ")", false);
      if (this.rec_funcList.Contains(location))
      {
        var parser = new GH_ExpressionParser();
        m_toolTipTimer.Stop();
        parser.DisplayFunctionList(this);
      }
    }

    private void panelOperators_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      var location = e.Location;
      if (this.rec_opAdd.Contains(location))
        this.InsertText("+", true);
      if (this.rec_opSub.Contains(location))
        this.InsertText("-", true);
      if (this.rec_opMul.Contains(location))
        this.InsertText("*", true);
      if (this.rec_opDiv.Contains(location))
        this.InsertText("/", true);
      if (this.rec_opInt.Contains(location))
        this.InsertText("\\", true);

      if (this.rec_opSqr.Contains(location))
        this.InsertText("²", true);
      if (this.rec_opCub.Contains(location))
        this.InsertText("³", true);
      if (this.rec_opPow.Contains(location))
        this.InsertText("^", true);

      if (this.rec_opAmp.Contains(location))
        this.InsertText("&", true);
      if (this.rec_opDeg.Contains(location))
        this.InsertText("°", true);
      if (this.rec_opFac.Contains(location))
        this.InsertText("!", true);

      if (this.rec_opDot.Contains(location))
        this.InsertText("•", true);
      if (this.rec_opCrs.Contains(location))
        this.InsertText("┴", true);
      if (this.rec_opDis.Contains(location))
        this.InsertText("↔", true);
      if (this.rec_opAng.Contains(location))
        this.InsertText("Θ", true);
      if (this.rec_opUtz.Contains(location))
        this.InsertText("[", "]", false);
    }

    private void panelConstructs_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      var location = e.Location;
      if (this.rec_opEql.Contains(location))
        this.InsertText("=", true);
      if (this.rec_opIql.Contains(location))
        this.InsertText("≠", true);
      if (this.rec_opNql.Contains(location))
        this.InsertText("≈", true);
      if (this.rec_opSta.Contains(location))
        this.InsertText("<", true);
      if (this.rec_opLta.Contains(location))
        this.InsertText(">", true);
      if (this.rec_opSte.Contains(location))
        this.InsertText("≤", true);
      if (this.rec_opLte.Contains(location))
        this.InsertText("≥", true);

      if (this.rec_opX.Contains(location))
        this.InsertText(".x", true);
      if (this.rec_opY.Contains(location))
        this.InsertText(".y", true);
      if (this.rec_opZ.Contains(location))
        this.InsertText(".z", true);

      if (this.rec_opO.Contains(location))
        this.InsertText(".O", true);
      if (this.rec_opR.Contains(location))
        this.InsertText(".r", true);
      if (this.rec_opI.Contains(location))
        this.InsertText(".i", true);
    }

    System.Timers.Timer _m_toolTipTimer;
    Point m_toolTipPoint = Point.Empty;
    protected Dictionary<string, GH_Variant> m_variables = new Dictionary<string,GH_Variant>();
    protected GH_PreviewExpression m_previewDelegate = null;
    private System.Timers.Timer m_toolTipTimer
    {
      get
      {
        return this._m_toolTipTimer;
      }

      set
      {
        if (this._m_toolTipTimer != null)
          this._m_toolTipTimer.Elapsed -= toolTiptimer_Tick;
        this._m_toolTipTimer = value;
        if (this._m_toolTipTimer != null)
          this._m_toolTipTimer.Elapsed += toolTiptimer_Tick;
      }
    }

    // Run on non-UI thread..
    private void toolTiptimer_Tick(object sender, System.Timers.ElapsedEventArgs e)
    {
      Application.Instance.Invoke(ThreadSafeTick);
    }

    // Run on UI thread.
    void ThreadSafeTick()
    {
      m_toolTipTimer.Stop();
      if (m_toolTipPoint == System.Windows.Forms.Cursor.Position)
      {
        if (this.panelConstants.RectangleToScreen(this.panelConstants.ClientRectangle).Contains(m_toolTipPoint))
          this.panelConstants_MouseHover();
        if (this.panelConstructs.RectangleToScreen(panelConstants.ClientRectangle).Contains(m_toolTipPoint))
          this.panelConstructs_MouseHover();
        if (this.panelFunctions.RectangleToScreen(panelConstants.ClientRectangle).Contains(m_toolTipPoint))
          this.panelFunctions_MouseHover();
        if (this.panelOperators.RectangleToScreen(panelConstants.ClientRectangle).Contains(m_toolTipPoint))
          this.panelOperators_MouseHover();
      }
    }

    private bool ShowToolTip(string title, string text, string description, Bitmap icon)
    {
      GH_Tooltip.AssignTooltipFields(title, text, description, icon, null);
      GH_Tooltip.Show(this.ToSwf());
      return true;
    }

    bool panelConstants_MouseHover()
    {
      var location = this.panelConstants.PointToClient(System.Windows.Forms.Cursor.Position);

      if (this.rec_constE.Contains(location)) return this.ShowToolTip("Constant: e", "The Euler constant (2.718281828459045)", "The numeric constant e is a number with special" + Environment.NewLine + "significance as the function e^x (e raised to the" + Environment.NewLine + "power of x) is its own derivative." + Environment.NewLine + Environment.NewLine +
        "The inverse of e^x is is called the 'Natural " + Environment.NewLine + "Logarithm'.", icon_constE);
      if (this.rec_constPi.Contains(location)) return this.ShowToolTip("Constant: Pi", "The ratio between circle diameter and circumference (3.141592653589793)",
        "The numeric constant π is a number with special" + Environment.NewLine + "significance as it describes the ratio between" + Environment.NewLine + "the diameter and circumference of a circle." + Environment.NewLine + Environment.NewLine +
        "A circle with diameter 1.0, has a circumference of Pi." + Environment.NewLine + "Pi is also used to measure angles in radians," + Environment.NewLine + "where 2×Pi equals a full circle", icon_constPi);
      if (this.rec_constPhi.Contains(location)) return this.ShowToolTip("Constant: Phi", "The Golder Ratio (1.6180339887)",
        "The numeric constant φ is a number with special" + Environment.NewLine + "significance as it describes the ratio between" + Environment.NewLine + "two quantities where the smaller quantity compared" + Environment.NewLine + "to the larger equals the large quantity compared to." + Environment.NewLine + "the sum of both." + Environment.NewLine + Environment.NewLine +
        "It is a popular number that is found everywhere in Art," + Environment.NewLine + "Nature and Mathematics.", icon_constPhi);
      if (this.rec_const1Over2.Contains(location)) return this.ShowToolTip("Constant: 1/2", "One half (0.5)", "Represents the result of the fraction of one over two.", icon_const1Over2);
      if (this.rec_const1Over3.Contains(location)) return this.ShowToolTip("Constant: 1/3", "One third (0.333333333)", "Represents the result of the fraction of one over three.", icon_const1Over3);
      if (this.rec_const1Over4.Contains(location)) return this.ShowToolTip("Constant: 1/4", "One quarter (0.25)", "Represents the result of the fraction of one over four.", icon_const1Over4);
      if (this.rec_const3Over4.Contains(location)) return this.ShowToolTip("Constant: 3/4", "Three quarters (0.75)", "Represents the result of the fraction of three over four.", icon_const3Over4);
      if (this.rec_constUnitX.Contains(location)) return this.ShowToolTip("Constant: Unit X", "The unit X vector {1.0, 0.0, 0.0}", "Represents the unit vector parallel to the World X direction.", icon_constUnitX);
      if (this.rec_constUnitY.Contains(location)) return this.ShowToolTip("Constant: Unit Y", "The unit Y vector {0.0, 1.0, 0.0}", "Represents the unit vector parallel to the World Y direction.", icon_constUnitY);
      if (this.rec_constUnitZ.Contains(location)) return this.ShowToolTip("Constant: Unit Z", "The unit Z vector {0.0, 0.0, 1.0}", "Represents the unit vector parallel to the World Z direction.", icon_constUnitZ);
      return false;
    }

    bool panelFunctions_MouseHover()
    {
      var location = this.panelFunctions.PointToClient(System.Windows.Forms.Cursor.Position);

      if (this.rec_funcCon.Contains(location)) return this.ShowToolTip("Function: If", "A conditional statement", "The If function allows you to specify a conditional" + Environment.NewLine + "statement. The If function consists of three parts;" + Environment.NewLine + "a condition and two results." + Environment.NewLine + Environment.NewLine +
              "The condition must be an expression that evaluates to" + Environment.NewLine + "a Boolean value. The first result is returned if" + Environment.NewLine + "this condition is True, the latter result if the" + Environment.NewLine + "condition is False.", icon_funcCon);
      if (this.rec_funcPrc.Contains(location)) return this.ShowToolTip("Precedence: Parenthesis", "Precedence and Function call brackets", "Any function call must be followed by parenthesis" + Environment.NewLine + "that encapsulate the function arguments. You can" + Environment.NewLine + "also use brackets to force evaluation precendence" + Environment.NewLine + "on portions of an expression.", icon_funcPrc);
      if (this.rec_funcVec.Contains(location)) return this.ShowToolTip("Function: Vector", "Vector definition notation", "Any three numbers separated by commas and " + Environment.NewLine + "encapsulated by curly brackets define a Vector" + Environment.NewLine + "or Point data type.", icon_funcVec);
      if (this.rec_funcCpx.Contains(location)) return this.ShowToolTip("Function: Complex", "Complex definition notation", "Any two numbers separated by a comma and " + Environment.NewLine + "encapsulated by curly brackets define a Complex" + Environment.NewLine + "Number data type.", icon_funcCpx);
      if (this.rec_funcSum.Contains(location)) return this.ShowToolTip("Function: Summation", "N-Ary Summation", "The Sigma function is an N-Ary function" + Environment.NewLine + "that allows summation of an unlimited amount" + Environment.NewLine + "of data, provided all arguments are either" + Environment.NewLine + "numbers or vectors, but not a mixture.", icon_funcSum);
      if (this.rec_funcPrd.Contains(location)) return this.ShowToolTip("Function: Multiplication", "N-Ary Multiplication", "The Pi function is an N-Ary function" + Environment.NewLine + "that allows multiplication of an unlimited amount" + Environment.NewLine + "of data, provided all arguments are either" + Environment.NewLine + "numbers or vectors, but not a mixture.", icon_funcPrd);
      if (this.rec_funcAve.Contains(location)) return this.ShowToolTip("Function: Mean (Average)", "N-Ary Averaging", "The A function is an N-Ary function" + Environment.NewLine + "that allows the computation of a mean value" + Environment.NewLine + "for an unlimited amount of data, provided" + Environment.NewLine + "all arguments are either numbers or vectors," + Environment.NewLine + "but not a mixture.", icon_funcAve);
      if (this.rec_funcHmn.Contains(location)) return this.ShowToolTip("Function: Harmonic Mean", "N-Ary Harmonic Mean", "The U function is an N-Ary function" + Environment.NewLine + "that allows the computation of the Harmonic" + Environment.NewLine + "mean for an unlimited amount of numbers." + Environment.NewLine + "The Harmonic Mean is calculated by the reciprocals" + Environment.NewLine + "of the components.", icon_funcHmn);
      if (this.rec_funcGmn.Contains(location)) return this.ShowToolTip("Function: Geometric Mean", "N-Ary Geometric Mean", "The G function is an N-Ary function" + Environment.NewLine + "that allows the computation of the Geometric" + Environment.NewLine + "mean for an unlimited amount of numbers." + Environment.NewLine + "The Geometric Mean is calculated by multiplication" + Environment.NewLine + "rather than addition.", icon_funcGmn);

      if (this.rec_funcList.Contains(location)) return this.ShowToolTip("Grasshopper Expression Functions", "Show a list of all the functions available in the Expression language", null, icon_funcList);
      return false;
    }

    bool panelOperators_MouseHover()
    {
      var location = this.panelOperators.PointToClient(System.Windows.Forms.Cursor.Position);

      if (this.rec_opAdd.Contains(location))
        return this.ShowToolTip("Operator: Addition", "Add two values together", "Addition can be performed on similar data types" + Environment.NewLine + "(number+number or vector+vector) or types that" + Environment.NewLine + "can be widened into into the same type.", icon_opAdd);
      if (this.rec_opSub.Contains(location))
        return this.ShowToolTip("Operator: Subtraction", "Subtract one value from another", "Subtraction can be performed on similar data types" + Environment.NewLine + "(number-number or vector-vector) or types that" + Environment.NewLine + "can be widened into into the same type.", icon_opSub);
      if (this.rec_opMul.Contains(location))
        return this.ShowToolTip("Operator: Multiplication", "Multiply two values together", "Multiplication can be performed on a wide variety" + Environment.NewLine + "of data type combinations.", icon_opMul);
      if (this.rec_opDiv.Contains(location))
        return this.ShowToolTip("Operator: Division", "Divide one value by another", "Division can be performed on a wide variety" + Environment.NewLine + "of data type combinations.", icon_opDiv);
      if (this.rec_opInt.Contains(location))
        return this.ShowToolTip("Operator: Integer Division", "Divide two numbers and return only the integer result", "Integer Division discards the floating point portion" + Environment.NewLine + "of the result of the division.", icon_opInt);

      if (this.rec_opSqr.Contains(location))
        return this.ShowToolTip("Operator: Square", "Compute the square of a value", "This unary operator computes the square of" + Environment.NewLine + "any number or vector directly to the left.", icon_opSqr);
      if (this.rec_opCub.Contains(location))
        return this.ShowToolTip("Operator: Cube", "Compute the cube of a value", "This unary operator computes the cube of" + Environment.NewLine + "any number or vector directly to the left.", icon_opCub);
      if (this.rec_opPow.Contains(location))
        return this.ShowToolTip("Operator: Power", "Raise a value to a power", "This binary operator raises the value to" + Environment.NewLine + "left of the operator to the power specified" + Environment.NewLine + "to the right of the operator.", icon_opPow);

      if (this.rec_opAmp.Contains(location))
        return this.ShowToolTip("Operator: Concatenation", "Concatenate two strings", "This operator appends one string to" + Environment.NewLine + "the end of another.", icon_opAmp);
      if (this.rec_opDeg.Contains(location))
        return this.ShowToolTip("Operator: Degrees", "Convert an angle into degrees", "This unary operator convert an angle specified" + Environment.NewLine + "in radians into the same angle specified in degrees.", icon_opDeg);
      if (this.rec_opFac.Contains(location))
        return this.ShowToolTip("Operator: Factorial", "Compute the factorial of an integer", "This unary operator computes the factorial" + Environment.NewLine + "of positive integers.", icon_opFac);

      if (this.rec_opDot.Contains(location))
        return this.ShowToolTip("Operator: Dot Product", "Compute the vector dot product", "Compute the dot (inner) product of two vectors.", icon_opDot);
      if (this.rec_opCrs.Contains(location))
        return this.ShowToolTip("Operator: Cross Product", "Compute the vector cross product", "Compute the cross (outer) product of two non-zero" + Environment.NewLine + "and non-parallel vectors.", icon_opCrs);
      if (this.rec_opDis.Contains(location))
        return this.ShowToolTip("Operator: Distance", "Compute the distance between points", "Compute the Euclidean distance between two points.", icon_opDis);
      if (this.rec_opAng.Contains(location))
        return this.ShowToolTip("Operator: Angle", "Compute the angle between vectors", "Compute the smallest 3D angle between two vectors.", icon_opAng);
      if (this.rec_opUtz.Contains(location))
        return this.ShowToolTip("Operator: Unitize", "Unitize a vector", "Compute the unit vector for a given direction.", icon_opUtz);

      return false;
    }

    bool panelConstructs_MouseHover()
    {
      var location = this.panelConstructs.PointToClient(System.Windows.Forms.Cursor.Position);
      if (this.rec_opEql.Contains(location))
        return this.ShowToolTip("Operator: Equality", "Compare two values for equality", null, icon_opEql);
      if (this.rec_opIql.Contains(location))
        return this.ShowToolTip("Operator: Inequality", "Compare two values for inequality", null, icon_opIql);
      if (this.rec_opNql.Contains(location))
        return this.ShowToolTip("Operator: Near Equality", "Compare two values for near equality", "Values are considered to be nearly equal if" + Environment.NewLine + "they overlap on the first 10 decimal places.", icon_opNql);
      if (this.rec_opSta.Contains(location))
        return this.ShowToolTip("Operator: Smaller Than", "Compare two values", "If the value to the left of the symbol is smaller" + Environment.NewLine + "than the value to the right of the symbol," + Environment.NewLine + "the result of the comparison is True, otherwise False.", icon_opSta);
      if (this.rec_opLta.Contains(location))
        return this.ShowToolTip("Operator: Larger Than", "Compare two values", "If the value to the left of the symbol is larger" + Environment.NewLine + "than the value to the right of the symbol," + Environment.NewLine + "the result of the comparison is True, otherwise False.", icon_opLta);
      if (this.rec_opSte.Contains(location))
        return this.ShowToolTip("Operator: Smaller Than Or Equal", "Compare two values", "If the value to the left of the symbol is smaller" + Environment.NewLine + "than or equal to the value to the right of the symbol," + Environment.NewLine + "the result of the comparison is True, otherwise False.", icon_opSte);
      if (this.rec_opLte.Contains(location))
        return this.ShowToolTip("Operator: Larger Than Or Equal", "Compare two values", "If the value to the left of the symbol is larger" + Environment.NewLine + "than or equal to the value to the right of the symbol," + Environment.NewLine + "the result of the comparison is True, otherwise False.", icon_opLte);

      if (this.rec_opX.Contains(location))
        return this.ShowToolTip("Operator: X Component", "Retrieve the X component", "When appended to a Vector or Point," + Environment.NewLine + "the X component is returned." + Environment.NewLine + Environment.NewLine +
          "When appended to a Plane, the X" + Environment.NewLine + "axis vector is returned.", icon_opX);
      if (this.rec_opY.Contains(location))
        return this.ShowToolTip("Operator: Y Component", "Retrieve the Y component", "When appended to a Vector or Point," + Environment.NewLine + "the Y component is returned." + Environment.NewLine + Environment.NewLine +
          "When appended to a Plane, the Y" + Environment.NewLine + "axis vector is returned.", icon_opY);
      if (this.rec_opZ.Contains(location))
        return this.ShowToolTip("Operator: Z Component", "Retrieve the Z component", "When appended to a Vector or Point," + Environment.NewLine + "the Z component is returned." + Environment.NewLine + Environment.NewLine +
          "When appended to a Plane, the Z" + Environment.NewLine + "axis vector is returned.", icon_opZ);
      if (this.rec_opO.Contains(location))
        return this.ShowToolTip("Operator: Origin", "Retrieve the Origin", "When appended to a Plane, the" + Environment.NewLine + "origin point is returned.", icon_opO);
      if (this.rec_opR.Contains(location))
        return this.ShowToolTip("Operator: Real Component", "Retrieve the Real component", "When appended to a Complex Number, the" + Environment.NewLine + "real portion is returned.", icon_opR);
      if (this.rec_opI.Contains(location))
        return this.ShowToolTip("Operator: Imaginary Component", "Retrieve the Imaginary component", "When appended to a Complex Number, the" + Environment.NewLine + "imaginary portion is returned.", icon_opI);
      return false;
    }

    private void txtExpression_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.Key)
      {
        case Keys.Escape:
          RewriteExpression();
          if (m_previewDelegate != null)
          {
            // Click!
            this.btnPreview.PerformClick();
          }
          e.Handled = true;
          break;
      }
    }

    #endregion

    #region Designer

    private Label lblExpression;
    private Label lblVariables;

    private Label lblErrors;

    Button withEventsField_btnPreview;
    internal Button btnPreview
    {
      get { return withEventsField_btnPreview; }
      set
      {
        if (withEventsField_btnPreview != null)
        {
          withEventsField_btnPreview.Click -= btnPreview_Click;
        }

        withEventsField_btnPreview = value;
        if (withEventsField_btnPreview != null)
        {
          withEventsField_btnPreview.Click += btnPreview_Click;
        }
      }
    }

    Button btnOK;
    Button btnCancel;

    TextArea withEventsField_txtExpression;
    internal TextArea txtExpression
    {
      get { return withEventsField_txtExpression; }
      set
      {
        if (withEventsField_txtExpression != null)
        {
          withEventsField_txtExpression.LostFocus -= txtExpression_LostFocus;
          withEventsField_txtExpression.TextChanged -= txtExpression_TextChanged;
          withEventsField_txtExpression.KeyDown -= txtExpression_KeyDown;
        }
        withEventsField_txtExpression = value;
        if (withEventsField_txtExpression != null)
        {
          withEventsField_txtExpression.LostFocus += txtExpression_LostFocus;
          withEventsField_txtExpression.TextChanged += txtExpression_TextChanged;
          withEventsField_txtExpression.KeyDown += txtExpression_KeyDown;
        }
      }
    }

    internal TextArea txtVariables;
    internal TextArea txtErrors;

    GH_DoubleBufferedPanel withEventsField_panelConstants;
    internal GH_DoubleBufferedPanel panelConstants
    {
      get { return withEventsField_panelConstants; }
      set
      {
        if (withEventsField_panelConstants != null)
        {
          withEventsField_panelConstants.MouseEnter -= panel_MouseEnter;
          withEventsField_panelConstants.MouseLeave -= panel_MouseLeave;
          withEventsField_panelConstants.MouseMove -= panel_MouseMove;
          withEventsField_panelConstants.Paint -= panelConstants_Paint;
          withEventsField_panelConstants.MouseDown -= panelConstants_MouseDown;
        }
        withEventsField_panelConstants = value;
        if (withEventsField_panelConstants != null)
        {
          withEventsField_panelConstants.MouseEnter += panel_MouseEnter;
          withEventsField_panelConstants.MouseLeave += panel_MouseLeave;
          withEventsField_panelConstants.MouseMove += panel_MouseMove;
          withEventsField_panelConstants.Paint += panelConstants_Paint;
          withEventsField_panelConstants.MouseDown += panelConstants_MouseDown;
        }
      }
    }

    GH_DoubleBufferedPanel withEventsField_panelOperators;
    internal GH_DoubleBufferedPanel panelOperators
    {
      get { return withEventsField_panelOperators; }
      set
      {
        if (withEventsField_panelOperators != null)
        {
          withEventsField_panelOperators.MouseEnter -= panel_MouseEnter;
          withEventsField_panelOperators.MouseLeave -= panel_MouseLeave;
          withEventsField_panelOperators.MouseMove -= panel_MouseMove;
          withEventsField_panelOperators.Paint -= panelOperators_Paint;
          withEventsField_panelOperators.MouseDown -= panelOperators_MouseDown;
        }
        withEventsField_panelOperators = value;
        if (withEventsField_panelOperators != null)
        {
          withEventsField_panelOperators.MouseEnter += panel_MouseEnter;
          withEventsField_panelOperators.MouseLeave += panel_MouseLeave;
          withEventsField_panelOperators.MouseMove += panel_MouseMove;
          withEventsField_panelOperators.Paint += panelOperators_Paint;
          withEventsField_panelOperators.MouseDown += panelOperators_MouseDown;
        }
      }
    }

    GH_DoubleBufferedPanel withEventsField_panelFunctions;
    internal GH_DoubleBufferedPanel panelFunctions
    {
      get { return withEventsField_panelFunctions; }
      set
      {
        if (withEventsField_panelFunctions != null)
        {
          withEventsField_panelFunctions.MouseEnter -= panel_MouseEnter;
          withEventsField_panelFunctions.MouseLeave -= panel_MouseLeave;
          withEventsField_panelFunctions.MouseMove -= panel_MouseMove;
          withEventsField_panelFunctions.Paint -= panelFunctions_Paint;
          withEventsField_panelFunctions.MouseDown -= panelFunction_MouseDown;
        }
        withEventsField_panelFunctions = value;
        if (withEventsField_panelFunctions != null)
        {
          withEventsField_panelFunctions.MouseEnter += panel_MouseEnter;
          withEventsField_panelFunctions.MouseLeave += panel_MouseLeave;
          withEventsField_panelFunctions.MouseMove += panel_MouseMove;
          withEventsField_panelFunctions.Paint += panelFunctions_Paint;
          withEventsField_panelFunctions.MouseDown += panelFunction_MouseDown;
        }
      }
    }

    GH_DoubleBufferedPanel withEventsField_panelConstructs;
    internal GH_DoubleBufferedPanel panelConstructs
    {
      get { return withEventsField_panelConstructs; }
      set
      {
        if (withEventsField_panelConstructs != null)
        {
          withEventsField_panelConstructs.MouseEnter -= panel_MouseEnter;
          withEventsField_panelConstructs.MouseLeave -= panel_MouseLeave;
          withEventsField_panelConstructs.MouseMove -= panel_MouseMove;
          withEventsField_panelConstructs.Paint -= panelConstructs_Paint;
          withEventsField_panelConstructs.MouseDown -= panelConstructs_MouseDown;
        }
        withEventsField_panelConstructs = value;
        if (withEventsField_panelConstructs != null)
        {
          withEventsField_panelConstructs.MouseEnter += panel_MouseEnter;
          withEventsField_panelConstructs.MouseLeave += panel_MouseLeave;
          withEventsField_panelConstructs.MouseMove += panel_MouseMove;
          withEventsField_panelConstructs.Paint += panelConstructs_Paint;
          withEventsField_panelConstructs.MouseDown += panelConstructs_MouseDown;
        }
      }
    }
    #endregion

    private void dr(object sender, System.EventArgs e)
    {
      Close(true);
    }

    private void ds(object sender, System.EventArgs e)
    {
      Close(false);
    }

    private void btnPreview_Click(object sender, EventArgs e)
    {
      if (m_previewDelegate != null)
      {
        m_previewDelegate(txtExpression.Text);
      }
      else
      {
        btnPreview.Visible = false;
      }
    }

    void InitializeComponent()
    {
      this.btnPreview = new Button() { Text = "Preview", Visible = false };
      this.btnOK = new Button() { Text = "OK" };
      this.btnOK.Click += (sender, e) => Close(true);
      this.btnCancel = new Button() { Text = "Cancel" };
      this.btnCancel.Click += (sender, e) => Close(false);
      this.txtErrors = new TextArea() { BackgroundColor = Eto.Drawing.SystemColors.WindowBackground, ReadOnly = true, Size = new Eto.Drawing.Size(609, 32), Text = "No syntax errors detected in expression" };
      this.lblErrors = new Label() { Text = "Errors", VerticalAlignment = VerticalAlignment.Center };
      this.lblVariables = new Label() { Size = new Eto.Drawing.Size(100, -1), Text = "Variables", VerticalAlignment = VerticalAlignment.Center };
      this.lblExpression = new Label() { Text = "Expression", VerticalAlignment = VerticalAlignment.Center };
      this.txtVariables = new TextArea()
      {
        Font = Eto.Drawing.Fonts.Monospace(Eto.Drawing.SystemFonts.Default().Size, Eto.Drawing.FontStyle.None),
        BackgroundColor = Eto.Drawing.SystemColors.WindowBackground,
        ReadOnly = true,
        Size = new Eto.Drawing.Size(609, 65),
      };
      this.txtExpression = new TextArea()
      {
        Font = Eto.Drawing.Fonts.Serif(Eto.Drawing.SystemFonts.Default().Size * 1.8f, Eto.Drawing.FontStyle.None),
        AcceptsTab = false,
        AcceptsReturn = false,
        Wrap = false,
        TextReplacements = TextReplacements.None
      };
      this.txtExpression.Height = (int)Math.Round(Screen.Scale * this.txtExpression.Font.LineHeight) + spacing;
      this.panelOperators = new GH_DoubleBufferedPanel()
      {
        BackColor = System.Drawing.Color.Transparent,
        Dock = System.Windows.Forms.DockStyle.Top,
        Location = new System.Drawing.Point(0, 102),
        Name = "panelOperators",
        Size = new System.Drawing.Size(723, 34),
        TabIndex = 3,
      };
      this.panelConstructs = new GH_DoubleBufferedPanel()
      {
        BackColor = System.Drawing.Color.Transparent,
        Dock = System.Windows.Forms.DockStyle.Top,
        Location = new System.Drawing.Point(0, 68),
        Name = "panelConstructs",
        Size = new System.Drawing.Size(723, 34),
        TabIndex = 4
      };
      this.panelConstants = new GH_DoubleBufferedPanel()
      {
        BackColor = System.Drawing.Color.Transparent,
        Dock = System.Windows.Forms.DockStyle.Top,
        Location = new System.Drawing.Point(0, 34),
        Name = "panelConstants",
        Size = new System.Drawing.Size(723, 34),
        TabIndex = 0,
      };
      this.panelFunctions = new GH_DoubleBufferedPanel()
      {
        BackColor = System.Drawing.Color.Transparent,
        Dock = System.Windows.Forms.DockStyle.Top,
        Location = new System.Drawing.Point(0, 0),
        Name = "panelFunctions",
        Size = new System.Drawing.Size(723, 34),
        TabIndex = 2
      };

      ClientSize = new Eto.Drawing.Size(729, 342);
      Content = new StackLayout
      {
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        Items =
        {
          new GroupBox { // icon toolbars
            Content = new StackLayout {
              HorizontalContentAlignment = HorizontalAlignment.Stretch,
              Items =
              {
                panelFunctions.ToEto(),
                panelConstants.ToEto(),
                panelConstructs.ToEto(),
                panelOperators.ToEto()
              }
            }
          },
          new StackLayoutItem(
            new TableLayout {
              Spacing = new Eto.Drawing.Size(2, 2),
              Rows = {
                new TableRow (lblExpression, txtExpression),
                new TableRow (lblVariables, txtVariables) { ScaleHeight = true },
                new TableRow (lblErrors, txtErrors)

              }
            }, true),
          new StackLayout {
            Orientation = Orientation.Horizontal,
            Spacing = 4,
            Items = { btnPreview, new StackLayoutItem(null, true), btnOK, btnCancel }
          } // buttons
        }
      };

      this.DefaultButton = this.btnOK;
      this.AbortButton = btnCancel;
      this.MinimumSize = new Eto.Drawing.Size(745, 350);
      Padding = new Eto.Drawing.Padding(2);
      Resizable = true;
      Title = "Expression Designer";
    }

  }
}
