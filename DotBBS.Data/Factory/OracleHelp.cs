using DotBBS.Common;

namespace DotBBS.Data.Factory
{
    /// <summary>
    /// 数据库助手类
    /// </summary>
    public class OracleHelp
    {
	}
}
