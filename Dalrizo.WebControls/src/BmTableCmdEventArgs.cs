/*
 * Immutable event data carrying a command name and its argument string, both set once in the
 * constructor and exposed read-only.
 */
using System;

namespace Dalrizo.WebControls
{
	/// <summary>
	/// 表格命令事件参数。
	/// </summary>
	public class BmTableCmdEventArgs:EventArgs
	{
		private readonly string _cmdName;
		private readonly string _cmdArgs;

		/// <summary>
		/// CommandName
		/// </summary>
		public string CommandName
		{
			get
			{
				return _cmdName;
			}
		}

		/// <summary>
		/// CommandArguments
		/// </summary>
		public string CommandArguments
		{
			get
			{
				return _cmdArgs;
			}
		}


		/// <summary>
		/// Either value may be null, and it is stored as given.
		/// </summary>
		public BmTableCmdEventArgs(string cmdName,string cmdArgs)
		{
			_cmdName=cmdName;
			_cmdArgs=cmdArgs;
		}
	}
}
