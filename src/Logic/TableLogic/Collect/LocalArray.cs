/*
 * Typed list of Local objects built on CollectionBase; the read-only indexer casts each stored
 * item back to Local, and Count comes from the base class.
 */
using System.Collections;

namespace DorlaNix.Logic.TableLogic.Collect
{
	/// <summary>
	/// Local 的摘要说明。
	/// </summary>
	public class LocalArray:System.Collections.CollectionBase
	{
        public Local this[int index]
        {
            get { return (Local)List[index]; }
        }

		public LocalArray()
		{
		}

		public void AddLocal(Local local)
		{
			List.Add(local);
		}

		public void RemoveLocal(Local local)
		{
			List.Remove(local);
		}

		public void ClearLocal()
		{
			List.Clear();
		}
	}
}
