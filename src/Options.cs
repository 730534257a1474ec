using System.Collections.Generic;
using XNode;
using static UnityEngine.Debug;


// 分支对话节点，用于提供选择性对话
[CreateNodeMenu("DialogOption")]
public class Options : Node
{
    // 文本，对话框展示的内容
    public string info;

    // option选项
    [Output(dynamicPortList = true)]
    public List<string> options;

    // 输入端口，float值，用于传递参数或信号
    [Input]
    public float In;


}
