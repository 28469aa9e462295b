using System.Windows.Forms;

namespace MilkyChorus {
    /// <summary>メインフォーム</summary>
    public partial class MainForm {
    }
}
