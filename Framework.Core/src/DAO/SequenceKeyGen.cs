namespace Framework.Core.DAO
{
	/// <summary>
	/// 序列关键字
	/// </summary>
	public class SequenceKeyGen:IKeyGen
	{
		/// <summary>
		/// 数据库访问对象
		/// </summary>
		OraDBHelper _oraDBHelper;
		/// <summary>
		/// 数据库访问对象
		/// </summary>
		public OraDBHelper OraDBHelper{
			set { _oraDBHelper=value;}
			get{return _oraDBHelper;}
			
		}
		/// <summary>
		/// 序列名称
		/// </summary>
		string _seqname;
		
		public SequenceKeyGen()
		{
		}
		public string Seqname{
			set{ _seqname=value;}
			get{return _seqname;}
		}
		/// <summary>
		/// 序列关键字生成
		/// </summary>
		/// <param name="seqName">序列名称</param>
		public SequenceKeyGen(string seqName)
		{
			_seqname=seqName;
		}
		/// <summary>
		/// 生成关键字
		/// </summary>
		/// <returns></returns>
		public object GenKey()
		{
            // OraDBHelper must be set before calling, because neither constructor assigns it. Each
            // call asks the database for the sequence's next value.
            return this.OraDBHelper.GetSequenceNext(_seqname);
		}
	}
}
