using System.Windows.Forms;

namespace Metro_Alert
{
    public partial class MAMessagesForm : Form
    {
        public MAMessagesForm()
        {
            InitializeComponent();
        }
    }
}
