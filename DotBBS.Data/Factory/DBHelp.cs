/*
 * Exposes a static entry point that returns the IDBHelp instance built by DBFactory.
 */
using DotBBS.Data.Factory;
namespace DotBBS.Data.Factory
{
	/// <summary>
	/// 工厂类
	/// </summary>
    public class DBHelp
	{
		public static IDBHelp Create() 
		{
            return DBFactory.Create();
		}
	}
}
