namespace DotBBS.Model
{
    /// <summary>
    /// 初始化Rnd设置类
    /// </summary>
    public class PreRnd{	
		public bool IsFirst;		//是否刚装载的Rnd状态
		public string CookiePre;	//Cookie前缀
		public int SafeStart;		//安全码开始
	}
}
