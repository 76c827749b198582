using System;
using System.Windows.Forms;

namespace CheckByBook
{
    static class Program
    {
        /// <summary>
        /// 인증에 성공하면 1, 아니면 0을 종료 코드로 리턴한다 (CComhwalWp.GetIsValidBook이 읽는다).
        /// </summary>
        [STAThread]
        static int Main()
        {
            return new frmCheckByBook().ShowDialog() == DialogResult.OK ? 1 : 0;
        }
    }
}
