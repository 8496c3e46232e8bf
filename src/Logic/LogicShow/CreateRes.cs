using System.IO;
using System.Reflection;

namespace DorlaNix.Logic.LogicShow
{
    /// <summary>
    /// 根据传入的资源名读取出嵌入的资源文件
    /// </summary>
    public class CreateRes
    {
        public CreateRes()
        {
        }

        public static Stream GetResource(string Name)
        {
            Assembly assmp = Assembly.GetExecutingAssembly();//GetExecutingAssembly是指当前正在执行的代码的程序集。

            // Names are looked up as "DorlaNix.Res." plus Name. The result is null when no resource
            // of that name is embedded.
            Stream stmRes = assmp.GetManifestResourceStream("DorlaNix.Res." + Name);//当前程序集的相应的实体
            return stmRes;
        }
    }
}
