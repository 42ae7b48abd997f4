/*
 * Shows a help window whose whole client area is a read-only, vertically scrolling text box
 * holding the rules, the buttons and the toolbar commands, one entry per line.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WhichSide
{
    // Modeless help window opened from the toolbar
    public class HelpDlg : Form
    {
        private TextBox textBox1;

        public HelpDlg()
        {
            textBox1 = new TextBox();
            textBox1.Name = "textBox1";
            textBox1.Multiline = true;
            textBox1.ReadOnly = true;
            textBox1.ScrollBars = ScrollBars.Vertical;
            textBox1.Dock = DockStyle.Fill;
            // The lines are joined with CR LF because a multiline TextBox only breaks a line at
            // "\r\n"; a bare "\n" would run the entries together.
            textBox1.Text = string.Join("\r\n", new string[] {
                "【ルール】",
                "・n×n (n = 9～5) の各行・各列に 1～n の数字を一つずつ入れます。",
                "・「3x3ブロック」では、点線で区切った 3x3 の各ブロックにも 1～9 を一つずつ入れます。",
                "・「１行パズル」は 1 行だけに 1～n を一つずつ入れます。",
                "・マスの横の矢印は、その向きの同じ行(左右)または同じ列(上下)に、そのマスより 1 小さいか 1 大きい数字があることを示します。矢印のない向きには、そのような数字はありません。",
                "・着色されたマスはヒントです。",
                "",
                "【ボタン】",
                "自動出題：「ヒントマスの数」に合わせて問題を作ります。",
                "入力出題：数字を入力し、「矢印の表示」で各マスの矢印を付けて問題を作ります。「出題完了」で矢印を確かめて解き、解答を始めます。",
                "パターン出題：クリックでヒントマスを着色し、「出題完了」でその配置の問題を作ります。",
                "次候補：数字が決まるマスを選びます。",
                "次解答：数字が決まるマスを一つ埋めます。",
                "全解答：すべての解答を表示します。",
                "解答クリア：入力した解答を消します。",
                "B, 1～9：選んだマスの数字を消す(B)か、入力します。",
                "矢印キー：選ぶマスを移動します。",
                "",
                "【ツールバー】",
                "データ読込、データ保存、ページ設定、印刷プレビュー、印刷、元に戻る、やり直し、次候補、ヒント(選んだマスの候補を表示)、中止(出題・解答の計算を止める)、ヒントマスの数(自動出題のヒントマスの数)、ヘルプ、終了",
            });

            this.Text = "ヘルプ";
            // The text box is docked to fill, so it takes this 480 by 400 client size and follows
            // any resize.
            this.ClientSize = new Size(480, 400);
            this.Controls.Add(textBox1);
        }
    }
}
