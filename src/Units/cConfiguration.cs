/*
 * Holds a process-wide preview switch as a static flag on the nested Preview class, off until set.
 */
namespace DorlaNix.Units
{
	internal class cConfiguration
	{
		static bool s_enabled;

		public class Preview
		{
			static bool s_enabled;

			static Preview()
			{
				s_enabled = false;
			}

			/// <summary>
			///		プレビューが有効かどうかを設定／取得します。
			/// </summary>
			public static bool Enabled
			{
				get {return s_enabled;}
				set {s_enabled = value;}
			}

		}
	}
}
