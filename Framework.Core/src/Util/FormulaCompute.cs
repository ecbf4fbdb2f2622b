/*
 * Wraps the formula control: the formula goes into its textbox, the parse button's handler is
 * called directly, and the result is read from Text and ParserMessage. The static Calculate uses a
 * new control for each call, while an instance keeps its formula in m_Formula.
 */
namespace Framework.Core.Util
{
	/// <summary>
	/// 公式管理
	/// </summary>
	public class FormulaCompute:WebControlformula.ComputerControl
	{
		private string m_Formula;
		
		/// <summary>
		/// 公式计算（静态方法）
		/// </summary>
		/// <param name="iDotCounter">计算结果保留小数点</param>
		/// <param name="sFormula">公式</param>
		/// <param name="sParserMessage">输出计算结果的提示信息</param>
		/// <returns>计算结果</returns>
		public static string Calculate(int iDotCounter, string sFormula, out string sParserMessage)
		{
			sParserMessage = "";
			WebControlformula.ComputerControl computerControl = new WebControlformula.ComputerControl();
			computerControl.DotCounter = iDotCounter;
			computerControl.textbox.Text = sFormula;
			// Calls the parse button's click handler directly, with null sender and args, to
			// evaluate the textbox content.
			computerControl.butParser_onclick(null, null);
			sParserMessage = computerControl.ParserMessage;
			return computerControl.Text;
		}

		
		/// <summary>
		/// 公式
		/// </summary>
		public string Formula
		{
			set 
			{ 
				this.textbox.Text=value;
				this.m_Formula = value;
			}
			get{ return this.m_Formula;}
		}
		/// <summary>
		/// 公式计算结果
		/// </summary>
		public string Result
		{
			get
			{
				return this.Text;
			}
		}
		/// <summary>
		/// 公式计算
		/// </summary>
		public void Calculate()
		{
			// The textbox is reset from Formula first, so any later change made to the textbox
			// itself is overwritten before parsing.
			this.textbox.Text=this.Formula;
			this.butParser_onclick(null, null);
		}
	}
}
