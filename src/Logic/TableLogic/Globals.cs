using System.Configuration;

namespace DorlaNix.Logic.TableLogic
{
	/// <summary>
	/// Globals 的摘要说明。
	/// </summary>
	public class Globals
	{
		public Globals()
		{
		}

		#region 主参数

		/// <summary>
		/// 关系线的附加长度
		/// </summary>
		public static string strElasticity
		{
			// The raw string is returned, or null when the key is missing; callers must parse it.
			get { return ConfigurationSettings.AppSettings["strElasticity"]; }
		}
		#endregion
	}
}
