// Stand-in for WebControlformula.ComputerControl (a formula-calculator web control): only the
// members that Framework.Core's FormulaCompute uses. The formula in the text box is computed for
// real: numbers, + - * /, unary minus and parentheses; the result is rounded to DotCounter decimals.
using System;
using System.Globalization;
using System.Web.UI.WebControls;

namespace WebControlformula
{
    public class ComputerControl : CompositeControl
    {
        public TextBox textbox = new TextBox();

        private string text = string.Empty;
        private string parserMessage = string.Empty;

        public ComputerControl()
        {
            DotCounter = 2;
        }

        /// <summary>
        /// Decimals kept in the result.
        /// </summary>
        public int DotCounter { get; set; }

        /// <summary>
        /// The result of the last computation; empty when it failed.
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// Empty when the last computation succeeded, otherwise why it failed.
        /// </summary>
        public string ParserMessage
        {
            get { return parserMessage; }
        }

        public void butParser_onclick(object sender, EventArgs e)
        {
            try
            {
                Parser parser = new Parser(textbox.Text ?? string.Empty);
                decimal value = parser.Parse();
                text = Math.Round(value, DotCounter, MidpointRounding.AwayFromZero).ToString("F" + DotCounter, CultureInfo.InvariantCulture);
                parserMessage = string.Empty;
            }
            catch (Exception ex)
            {
                if (!(ex is FormatException) && !(ex is DivideByZeroException) && !(ex is OverflowException)) throw;
                text = string.Empty;
                parserMessage = ex.Message;
            }
        }

        private class Parser
        {
            private readonly string s;
            private int pos;

            public Parser(string s)
            {
                this.s = s;
            }

            public decimal Parse()
            {
                decimal value = Expression();
                Skip();
                if (pos < s.Length) throw new FormatException("Unexpected '" + s[pos] + "' at " + (pos + 1) + ".");
                return value;
            }

            private void Skip()
            {
                while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
            }

            private bool Take(char c)
            {
                Skip();
                if (pos < s.Length && s[pos] == c) { pos++; return true; }
                return false;
            }

            private decimal Expression()
            {
                decimal value = Term();
                while (true)
                {
                    if (Take('+')) value += Term();
                    else if (Take('-')) value -= Term();
                    else return value;
                }
            }

            private decimal Term()
            {
                decimal value = Factor();
                while (true)
                {
                    if (Take('*')) value *= Factor();
                    else if (Take('/')) value /= Factor();
                    else return value;
                }
            }

            private decimal Factor()
            {
                if (Take('-')) return -Factor();
                if (Take('+')) return Factor();
                if (Take('('))
                {
                    decimal value = Expression();
                    if (!Take(')')) throw new FormatException("Missing ')'.");
                    return value;
                }
                Skip();
                int start = pos;
                while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.')) pos++;
                if (start == pos) throw new FormatException(pos < s.Length ? "Unexpected '" + s[pos] + "' at " + (pos + 1) + "." : "The formula is incomplete.");
                return decimal.Parse(s.Substring(start, pos - start), CultureInfo.InvariantCulture);
            }
        }
    }
}
