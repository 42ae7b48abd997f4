/*
 * Runs the main window of a grid number puzzle that is either N×N or a single row of N cells, with
 * N from 9 down to 5. Each cell is a TextBox indexed x + y × gridDimensionX, and string arrays
 * indexed [x, y] hold the current, original and solution values for the same cells. The integer
 * placeMode decides how clicks, keys and typed text are handled, and shared flags such as cvMode,
 * saveData, changeDimension and divideChecked tie the handlers together. Typed values are
 * validated in textBox_TextChanged and recorded as undo entries in cvData. Changing the grid size,
 * shape or block division first calls SaveData when saveData is false, then rebuilds the grid and
 * the hint-count list, while worker threads report back through the delegate fields set in
 * SetProperties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace WhichSide
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Current interaction mode, -1 meaning none. In the handlers below, modes 1 and 3 accept
        /// typed numbers with validation, and 3 and 4 are solve modes that track completion. Mode 2
        /// toggles a cell's shading on click or Enter, and a click in mode 0, 2 or 6 makes the cell
        /// read-only.
        /// </summary>
        private int placeMode;
        /// <summary>
        /// Number of columns: cell i sits at column i % gridDimensionX and row i / gridDimensionX.
        /// </summary>
        private int gridDimensionX;
        /// <summary>
        /// Number of rows: orgDimension for the square puzzle and 1 for the single-row puzzle.
        /// </summary>
        private int gridDimensionY;
        /// <summary>
        /// Side length N chosen in comboBox1; SetComboBoxItems sets gridDimensionX to the same
        /// value.
        /// </summary>
        private int orgDimension;
        private int blockLength;
        private int cellSize;
        /// <summary>
        /// Hint count that SetHintLevel maps back to an entry of the hint-range list.
        /// </summary>
        private int nonEmpty;
        private int currentIndex;
        /// <summary>
        /// A value of 0 marks the pending text change as typed by the user (set in
        /// textBox_KeyDown); only then does textBox_TextChanged validate the value and record an
        /// undo entry.
        /// </summary>
        private int cvMode;
        /// <summary>
        /// Index of the newest cvData entry; -1 makes the next recorded edit clear cvData first.
        /// </summary>
        private int cvCount;
        private int undoCount;
        private int redoCount;
        private int timeCount;
        private int confirmItem;
        /// <summary>
        /// Upper and lower bounds of the hint count chosen in toolStripComboBox1, filled in by
        /// SetHintCount.
        /// </summary>
        private int highLevel;
        private int lowLevel;
        private int leftMargin;
        private int rightMargin;
        private int topMargin;
        private int bottomMargin;
        private double formWidth;
        private double formHeight;
        /// <summary>
        /// Per-cell flag: textBox_KeyDown sets it to 1 when a digit is typed in mode 3 and to 0
        /// otherwise, and only a cell marked 1 can trigger the solved message or the Good job
        /// status.
        /// </summary>
        private int[] foreColor;
        /// <summary>
        /// Per-cell shading flag toggled in mode 2: 1 shows ptrnBackColor and marks the cell
        /// read-only, 0 shows orgBackColor.
        /// </summary>
        private int[] backColor;
        /// <summary>
        /// Indices handed to EnableButtons; checkBox1_CheckedChanged fills it with 0, 1 and 2.
        /// </summary>
        private List<int> buttonEnabled;
        private bool quitProcess;
        /// <summary>
        /// True while currentData matches orgData, as recomputed in the solve modes. When it is
        /// false, closing or changing size, shape or blocks first calls SaveData, and a true result
        /// from SaveData aborts that action.
        /// </summary>
        private bool saveData;
        private bool solveAnyway;
        private bool hitAlone;
        private bool dualHit;
        private bool isSolved;
        private bool isNext;
        private bool blockDivided;
        /// <summary>
        /// Set before code changes checkBox1, so that the next checkBox1_CheckedChanged call only
        /// clears it and returns.
        /// </summary>
        private bool divideChecked;
        private bool arrowMode;
        private bool landScape;
        /// <summary>
        /// Cleared before code reverts the size or shape controls, so that the next handler call
        /// only sets it back to true and returns.
        /// </summary>
        private bool changeDimension;
        /// <summary>
        /// Per-cell flag indexed like textBox; textBox_TextChanged ignores edits to a cell marked
        /// true.
        /// </summary>
        private bool[] isReadOnly;
        /// <summary>
        /// Undo history: each entry is {x, y, value before the edit}, with 0 standing for an empty
        /// cell.
        /// </summary>
        private List<int[]> cvData;
        /// <summary>
        /// Per-cell array of four 0/1 flags shown in checkBox[0..3]. Slot 0 is disabled in column
        /// 0, slot 1 in the last column, slot 2 in row 0 and slot 3 in the last row.
        /// </summary>
        private List<int[]> arrowIndex;
        private List<Point> dualPoint;
        private string lastFile;
        private string currentDirectry;
        /// <summary>
        /// Cell values as strings indexed [x, y], empty for a blank cell. orgData is the baseline
        /// for saveData, and solutionData is what a typed value must match for Good job.
        /// </summary>
        private string[,] currentData;
        private string[,] solutionData;
        private string[,] orgData;
        private string[] comboBox1_items;
        /// <summary>
        /// Hint-count ranges for the single-row puzzle; the square-puzzle ranges sit in
        /// toolStripComboBox1_choices. SetComboBoxItems loads one of the two lists and trims it by
        /// size.
        /// </summary>
        private string[] toolStripComboBox1_choices0;
        private string[] toolStripComboBox1_choices;
        private Color orgBackColor;
        private Color ptrnBackColor;
        private Color colorBlack;
        private Color highlightColor;
        private Color colorDarkDark;
        private Color selectColor;
        private Random rand;
        private Graphics gr;
        private HelpDlg helpDlg;
        private PrintPreviewDialog previewDlg;
        private PrintDialog printDlg;
        private PaperSize paperSize;
        private PaperKind paperKind;
        /// <summary>
        /// Background worker; while it is alive, textBox_MouseDown ignores clicks.
        /// </summary>
        private Thread currentThread;
        /// <summary>
        /// Callbacks for code running on worker threads, assigned in SetProperties.
        /// </summary>
        private ButtonEnableDelegate buttonEnableDelegate;
        private EnableTimerDelegate enableTimerDelegate;
        private SetStatusLabelDelegate setStatusLabelDelegate;
        private FollowPlaceNumberDelegate followPlaceNumberDelegate;
        private FollowHandMakePuzzleDelegate followHandMakePuzzleDelegate;
        private FollowSolveAllDelegate followSolveAllDelegate;
        private FollowGetUnspecCellValuesDelegate followGetUnspecCellValuesDelegate;
        private FollowImportDataDelegate followImportDataDelegate;
        private ShowMessageBoxDelegate showMessageBoxDelegate;
        private ComponentResourceManager resources;
        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton[] toolStripButton;
        private ToolStripComboBox toolStripComboBox1;
        private Button[] button;
        private TextBox[] textBox;
        private GroupBox groupBox1;
        private Label label1;
        private ComboBox comboBox1;
        private CheckBox checkBox1;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private GroupBox groupBox2;
        private CheckBox[] checkBox;
        private PictureBox canvas;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.Timer timer1;

        // Construct Form
        public Form1()
        {
            // SetProperties runs before InitializeComponent, so sizes, colors, lists and delegates
            // already exist when the controls are built.
            SetProperties();

            InitializeComponent();
        }

        // Set Original Properties
        private void SetProperties()
        {
            resources = new ComponentResourceManager(typeof(Form1));
            // Form size
            formWidth = 545;
            formHeight = 580;
            // Variables of Puzzle size
            gridDimensionX = gridDimensionY = orgDimension = 9;
            blockLength = 3;
            cellSize = 30;
            // -1 means no mode, no selected cell and no pending typed change.
            placeMode = cvMode = confirmItem = currentIndex = -1;
            cvCount = -1;
            undoCount = redoCount = 0;
            // Boolean variables
            saveData = changeDimension = arrowMode = true;
            divideChecked = quitProcess = solveAnyway
                = blockDivided = hitAlone = dualHit = isSolved = false;
            dualPoint = new List<Point>();

            // ToolStrip ComboBox items
            toolStripComboBox1_choices = new string[] { "24 ～ 20", "19 ～ 16", "15 ～ 13", "12 ～ 10", "9 ～ 7", "6 ～ 4" };
            toolStripComboBox1_choices0 = new string[] { "7 ～ 6", "6 ～ 5", "5 ～ 4", "4 ～ 3", "3 ～ 2", "2 ～ 1" };
            comboBox1_items = new string[] { "9", "8", "7", "6", "5" };
            // Current directory path
            string[] arg = Environment.GetCommandLineArgs();
            // Data folder next to the program; the first command-line argument is the program's
            // own path.
            currentDirectry = Path.GetDirectoryName(arg[0]) + "\\data";

            // Drawing Colors
            colorBlack = Color.FromArgb(255, 0, 0, 0);
            orgBackColor = Color.FromArgb(255, 255, 255, 255);
            ptrnBackColor = Color.FromArgb(255, 186, 228, 178);
            highlightColor = Color.FromArgb(255, 51, 153, 255);
            colorDarkDark = Color.FromArgb(255, 105, 105, 157);
            selectColor = Color.FromArgb(255, 0, 120, 215);

            // LIST to keep Undo Redo Datas
            cvData = new List<int[]>();
            arrowIndex = new List<int[]>();
            Cursor = Cursors.Arrow;

            buttonEnabled = new List<int>();

            helpDlg = new HelpDlg();

            // Delegates for methods called back from Threads
            buttonEnableDelegate = ButtonEnable;
            enableTimerDelegate = EnableTimer;
            setStatusLabelDelegate = SetStatusLabel;
            followPlaceNumberDelegate = FollowPlaceNumberOnTable;
            followHandMakePuzzleDelegate = FollowHandMakePuzzle;
            followSolveAllDelegate = FollowSolveAll;
            followGetUnspecCellValuesDelegate = FollowGetUnspecCellValues;
            followImportDataDelegate = FollowImportData;
            showMessageBoxDelegate = ShowMessageBox;
        }

        // Show Error MessageBox
        private void ShowMessageBox(string str)
        {
            MessageBox.Show(str, "", MessageBoxButtons.OK);
        }

        // Form Load event
        private void Form1_Load(object sender, EventArgs e)
        {
            // ResizeGridDimension builds the grid for the starting size before the square shape is
            // selected and the title shows N×N.
            ResizeGridDimension();

            radioButton1.Checked = true;
            this.Text = string.Format("隣はどっち ({0}x{1})", orgDimension, orgDimension);
        }

        // Form closing Event
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With unsaved edits, SaveData runs with placeMode 0. A true result cancels the close
            // and restores the previous mode; otherwise closing continues with placeMode left at
            // 0.
            if (!saveData)
            {
                var bak = placeMode;
                placeMode = 0;
                if (SaveData())
                {
                    e.Cancel = true;
                    placeMode = bak;
                    return;
                }
            }
            if (helpDlg.Visible)
                helpDlg.Dispose();
            Dispose();
        }

        // TextChanged of TextBox of Number place
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // Only a selected, editable cell in an active mode is processed, so edits to read-only
            // cells never reach currentData or the undo history.
            if (currentIndex < 0 || isReadOnly[currentIndex] || placeMode < 0)
                return;

            #region Check text change

            // Example on a 9-wide grid: currentIndex 23 is column 5, row 2.
            int xIndex = currentIndex % gridDimensionX;
            int yIndex = currentIndex / gridDimensionX;
            if (placeMode == 1 || placeMode == 3)  // when placing a number
            {
                // Validation runs only for user typing (cvMode 0); with any other cvMode the text
                // is stored as it is.
                if (cvMode == 0)
                {
                    bool isCleared = false;
                    char[] c = textBox[currentIndex].Text.ToCharArray();
                    // A single character outside '0'..'9' rejects the whole entry.
                    for (int i = 0; i < c.Length; ++i)
                    {
                        if (c[i] < '0' || c[i] > '9')
                        {
                            CustomMessageBox.Show(this, string.Format("値が不適切です。半角数字(1～{0})を入力して下さい", gridDimensionX), "",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Setting Text here raises this event again for the empty text. That
                            // nested call has nothing to validate, so it stores the empty cell and
                            // records it in the undo history.
                            textBox[currentIndex].Text = "";
                            isCleared = true;
                            break;
                        }
                    }

                    int enteredValue = 0;
                    bool isX = false, isY = false, isB = false;
                    if (!textBox[currentIndex].Text.Equals(String.Empty))
                    {
                        enteredValue = Int32.Parse(textBox[currentIndex].Text);

                        // The range check uses gridDimensionX, so on a 9-wide grid 0 and 10 are
                        // refused. An out-of-range value still passes through the duplicate
                        // checks, but isCleared returns before any duplicate message is shown.
                        if (enteredValue <= 0 || enteredValue > gridDimensionX)
                        {
                            CustomMessageBox.Show(this, string.Format("値が不適切です。1～{0} を入力して下さい", gridDimensionX), "",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            textBox[currentIndex].Text = "";
                            isCleared = true;
                        }

                        // GetUsedValuesX, GetUsedValuesY and GetUsedValuesB report values already
                        // in currentData for this cell's units; the B check runs only while
                        // blockDivided is set.
                        if (GetUsedValuesX(xIndex, yIndex, currentData).Contains(enteredValue.ToString()))
                            isX = true;
                        if (GetUsedValuesY(xIndex, yIndex, currentData).Contains(enteredValue.ToString()))
                            isY = true;
                        if (blockDivided && GetUsedValuesB(xIndex, yIndex, currentData).Contains(enteredValue.ToString()))
                            isB = true;
                    }
                    if (isCleared)
                        return;

                    string msg = string.Empty;
                    string sX = "行", sY = "列", sB = "ブロック";
                    // Later assignments override earlier ones, so the message lists every unit
                    // that already holds the value; for example a value found in both row and
                    // block gives "行, ブロック".
                    if (isX) msg = sX;
                    if (isY) msg = sY;
                    if (isB) msg = sB;
                    if (isX & isY) msg = sX + ", " + sY;
                    if (isX & isB) msg = sX + ", " + sB;
                    if (isY & isB) msg = sY + ", " + sB;
                    if (isX & isY & isB) msg = sX + ", " + sY + ", " + sB;
                    if (!msg.Equals(String.Empty))
                    {
                        CustomMessageBox.Show(this, string.Format("{0} は同じ{1}にあります！", enteredValue, msg), "",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textBox[currentIndex].Text = "";
                        return;
                    }
                }
            }

            #endregion

            // The old value is captured before currentData is overwritten so the undo entry can
            // restore it; an empty cell is recorded as 0.
            int previousValue = (currentData[xIndex, yIndex].Equals(String.Empty)
                                            ? 0
                                            : Int32.Parse(currentData[xIndex, yIndex]));
            currentData[xIndex, yIndex] = textBox[currentIndex].Text;

            bool isAllFilled = true;
            // In the solve modes the scan skips read-only cells and stops at the first empty
            // editable cell, so isAllFilled stays true only when every editable cell has text.
            if (placeMode == 3 || placeMode == 4) // when puzzle solve mode
            {
                // Check if puzzle has been filled all the places
                int r = 0;
                for (int i = 0; i < gridDimensionX * gridDimensionY; ++i)
                {
                    if (!isReadOnly[i])
                    {
                        if (textBox[i].Text.Equals(String.Empty))
                        {
                            isAllFilled = false;
                            if (r > 0)
                                break;
                        }
                        else
                            r++;
                        if (!isAllFilled)
                            break;
                    }
                }

                // The finish check runs only in mode 3, on the edit that fills the last empty
                // editable cell, and it stops a running timer.
                if (placeMode == 3 && isAllFilled)
                {
                    if (timer1.Enabled)
                        EnableTimer(false);
                    // The solved message needs three things: the last edit was typed in mode 3
                    // (foreColor 1), it was a user change (cvMode 0), and IsAllSolved accepts
                    // currentData.
                    if (foreColor[currentIndex] == 1 && cvMode == 0 && IsAllSolved(currentData))
                    {
                        // Show Solved Message
                        CustomMessageBox.Show(this, "正解！", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        // Editable cells that solutionData leaves empty take the values just
                        // accepted, so later Good job checks compare against them.
                        for (int j = 0; j < gridDimensionY; j++)
                            for (int k = 0; k < gridDimensionX; k++)
                                if (!isReadOnly[k + j * gridDimensionX] && solutionData[k, j].Equals(String.Empty))
                                    solutionData[k, j] = currentData[k, j];
                        SetStatusLabel(1, "");
                    }
                }

                if (placeMode > 0 && placeMode < 4)
                    ButtonEnable();

                // check if text data has been changed
                saveData = true;
                // saveData is recomputed from scratch: it stays true only when every cell equals
                // orgData, and toolStripButton[1] is enabled exactly when some cell differs.
                for (int j = 0; j < gridDimensionY; j++)
                    for (int k = 0; k < gridDimensionX; k++)
                        if (!currentData[k, j].Equals(orgData[k, j]))
                            saveData = false;

                if (saveData)
                    toolStripButton[1].Enabled = false;
                else
                    toolStripButton[1].Enabled = true;
            }

            if (cvMode == 0)
            {
                // Good job appears when a value typed in mode 3 matches solutionData while cells
                // are still empty; otherwise any status text is cleared.
                if (placeMode == 3 && !isAllFilled && foreColor[currentIndex] == 1 &&
                    currentData[xIndex, yIndex].Equals(solutionData[xIndex, yIndex]))
                    SetStatusLabel(1, "Good job!");
                else if (!toolStripStatusLabel1.Text.Equals(String.Empty))
                    SetStatusLabel(1, "");
            }

            #region create Undo-Redo variable

            if (cvMode == 0)
            {
                // cvCount -1 marks a fresh history, so the list is emptied before the first entry
                // is added.
                if (cvCount == -1)
                    cvData.Clear();

                for (int j = 0; j < cvData.Count; j++)
                    if (cvData[j][0] == xIndex && cvData[j][1] == yIndex)
                    {
                        cvData.Insert(j, new int[] { xIndex, yIndex, previousValue });
                        break;
                    }

                cvData.Add(new int[] { xIndex, yIndex, previousValue });

                // cvCount now points at the entry just added. Every recorded edit disables
                // toolStripButton[6] and enables toolStripButton[5], whatever their earlier state.
                cvCount = cvData.Count - 1;
                toolStripButton[6].Enabled = false;
                toolStripButton[5].Enabled = true;
            }

            #endregion
        }

        // MouseDown Event for TextBox on PictureBox
        private void textBox_MouseDown(object sender, EventArgs e)
        {
            // Clicks are ignored while currentThread is alive.
            if (currentThread != null)
                if (currentThread.IsAlive)
                    return;

            // Outside mode 2, the previously selected cell loses its highlight before the clicked
            // one is located.
            if (placeMode != 2)
                SelectTextBox(currentIndex, false);

            int i = -1;
            // The clicked cell's index is found by searching textBox for the sender.
            foreach (var t in textBox)
            {
                i++;
                if (t.Equals(sender))
                    break;
            }
            if (i < 0) return;
            currentIndex = i;

            // Modes other than 0, 2 and 6 highlight the clicked cell. Those three make the cell
            // read-only, and mode 2 also toggles its shading, the same toggle that Enter performs
            // in textBox_KeyDown.
            if ((placeMode != 0) && (placeMode != 2) && (placeMode != 6))
            {
                // onClick on white box, highLight on
                if (currentIndex / gridDimensionX < gridDimensionY)
                    SelectTextBox(i, true);

                if (placeMode == 3)
                {
                    if (!toolStripStatusLabel1.Text.Equals(String.Empty))
                        SetStatusLabel(1, "");
                }
            }
            else
            {
                // onClick on color box, color changing
                textBox[currentIndex].ReadOnly = true;
                if (placeMode == 2)
                {
                    if (backColor[currentIndex] == 0)
                    {
                        textBox[currentIndex].BackColor = ptrnBackColor;
                        isReadOnly[currentIndex] = true;
                        backColor[currentIndex] = 1;
                    }
                    else
                    {
                        textBox[currentIndex].BackColor = orgBackColor;
                        isReadOnly[currentIndex] = false;
                        backColor[currentIndex] = 0;
                    }
                }
            }
            if (placeMode == 3 || placeMode == 4)
            {
                // In the solve modes, toolStripButton[8] is usable only on an empty cell.
                toolStripButton[8].Enabled = textBox[currentIndex].Text.Equals(String.Empty);
            }
            else if (placeMode == 1) // when place a number
            {
                // Mode 1 loads the cell's arrowIndex flags into checkBox[0..3]; a box that points
                // past the grid edge is disabled and unchecked, whatever its stored flag.
                groupBox2.Enabled = true;

                int x = currentIndex % gridDimensionX;
                int y = currentIndex / gridDimensionX;
                int i1 = currentIndex;
                // currentIndex is held at -1 while the boxes change and restored at the end, so
                // code guarded by currentIndex < 0 treats no cell as selected in between.
                currentIndex = -1;

                int[] ab = new int[4];
                for (int j = 0; j < 4; ++j)
                {
                    ab[j] = arrowIndex[i1][j];

                    if ((x == 0 && j == 0) || (x == gridDimensionX - 1 && j == 1) ||
                        (y == 0 && j == 2) || (y == gridDimensionY - 1 && j == 3))
                    {
                        checkBox[j].Enabled = false;
                        checkBox[j].Checked = false;
                    }
                    else
                    {
                        checkBox[j].Enabled = true;
                        checkBox[j].Checked = ab[j] == 1;
                    }
                }

                // checkBox[4] is enabled while some usable direction is unchecked, and it shows
                // checked when all usable ones are checked. checkBox[5] is enabled when at least
                // one is checked. Example: the top-left cell with right set and down clear gives
                // checkBox[4] enabled but unchecked, and checkBox[5] enabled.
                bool chk = false, chk0 = true;
                for (int j = 0; j < 4; ++j)
                {
                    if (checkBox[j].Enabled && !(checkBox[j].Checked))
                        chk = true;
                    if (checkBox[j].Enabled && (checkBox[j].Checked))
                        chk0 = false;
                }
                checkBox[4].Enabled = chk;
                checkBox[4].Checked = !chk;
                checkBox[5].Enabled = !chk0;

                currentIndex = i1;
            }
        }

        // KeyDown Event for TextBox on PictureBox
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys move the selection in reading order. Right past the last column wraps to
            // the first column of the next row, and Left before column 0 wraps to the last column
            // of the previous row. Up and Down stop at the edges. Example on a 9-wide grid: index
            // 8 with Right goes to 9, and index 9 with Left goes back to 8.
            int nextIndex = currentIndex;
            int xIndex = currentIndex % gridDimensionX;
            int yIndex = currentIndex / gridDimensionX;

            if (e.KeyCode.Equals(Keys.Right) || e.KeyCode.Equals(Keys.Left)
                || e.KeyCode.Equals(Keys.Up) || e.KeyCode.Equals(Keys.Down))
            {
                // Marking the key as handled keeps the TextBox from also acting on the arrow key.
                e.Handled = true;
                if (e.KeyCode.Equals(Keys.Right))
                {
                    if (xIndex < gridDimensionX - 1)
                        nextIndex = nextIndex + 1;
                    else
                    {
                        if (yIndex < gridDimensionY - 1)
                            nextIndex = (yIndex + 1) * gridDimensionX;
                        else
                            return;
                    }
                }
                else if (e.KeyCode.Equals(Keys.Left))
                {
                    if (xIndex > 0)
                        nextIndex = nextIndex - 1;
                    else
                    {
                        if (yIndex > 0)
                            nextIndex = (gridDimensionX - 1) + (yIndex - 1) * gridDimensionX;
                        else
                            return;
                    }
                }
                else if (e.KeyCode.Equals(Keys.Up))
                {
                    if (yIndex > 0)
                        nextIndex = xIndex + (yIndex - 1) * gridDimensionX;
                    else
                        return;
                }
                else if (e.KeyCode.Equals(Keys.Down))
                {
                    if (yIndex < gridDimensionY - 1)
                        nextIndex = xIndex + (yIndex + 1) * gridDimensionX;
                    else
                        return;
                }

                if (placeMode >= 0)
                {
                    SelectTextBox(currentIndex, false);
                    SelectTextBox(nextIndex, true);
                    if (placeMode == 3 || placeMode == 4)
                    {
                        toolStripButton[8].Enabled = textBox[currentIndex].Text.Equals(String.Empty);
                        if (placeMode == 3)
                            if (!toolStripStatusLabel1.Text.Equals(String.Empty))
                                SetStatusLabel(1, "");
                    }
                }
            }
            else if (e.KeyCode.Equals(Keys.Return))
            {
                // Enter in mode 2 toggles shading exactly as a click does.
                if (placeMode == 2)
                {
                    if (backColor[currentIndex] == 0)
                    {
                        textBox[currentIndex].BackColor = ptrnBackColor;
                        isReadOnly[currentIndex] = true;
                        backColor[currentIndex] = 1;
                    }
                    else
                    {
                        textBox[currentIndex].BackColor = orgBackColor;
                        isReadOnly[currentIndex] = false;
                        backColor[currentIndex] = 0;
                    }
                }
            }
            else
            {
                // Key codes 49 to 57 and 97 to 105 are the digit keys 1 to 9 on the main row and
                // the number pad; 0 is excluded.
                int keyValue = (int)e.KeyCode;
                if ((keyValue > 48 && keyValue <= 57) || (keyValue > 96 && keyValue <= 105))
                {
                    // KeyDown runs before the text changes, so cvMode and foreColor are already
                    // set when textBox_TextChanged handles the digit.
                    if (!textBox[currentIndex].ReadOnly)
                    {
                        cvMode = 0;
                        isReadOnly[currentIndex] = false;
                        foreColor[currentIndex] = (placeMode == 3 ? 1 : 0);
                    }
                    textBox[currentIndex].Focus();
                }
            }
        }

        // KeyUp Event for TextBox on PictureBox
        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            int x = currentIndex % gridDimensionX;
            int y = currentIndex / gridDimensionX;
            if (e.KeyCode.Equals(Keys.Right) || e.KeyCode.Equals(Keys.Left)
                || e.KeyCode.Equals(Keys.Up) || e.KeyCode.Equals(Keys.Down))
            {
                // After an arrow key in mode 1, the direction boxes are refreshed for the cell
                // that currentIndex names at key-up. The edge and checkBox[4]/checkBox[5] rules
                // are the same as in textBox_MouseDown.
                if (placeMode == 1)
                {
                    int i1 = currentIndex;
                    currentIndex = -1;
                    int[] ab = new int[4];
                    for (int i = 0; i < 4; ++i)
                    {
                        ab[i] = arrowIndex[i1][i];

                        if ((x == 0 && i == 0) || (x == gridDimensionX - 1 && i == 1) ||
                            (y == 0 && i == 2) || (y == gridDimensionY - 1 && i == 3))
                        {
                            checkBox[i].Enabled = false;
                            checkBox[i].Checked = false;
                        }
                        else
                        {
                            checkBox[i].Enabled = true;
                            checkBox[i].Checked = ab[i] == 1;
                        }
                    }

                    bool chk = false, chk0 = true;
                    for (int i = 0; i < 4; ++i)
                    {
                        if (checkBox[i].Enabled && !(checkBox[i].Checked))
                            chk = true;
                        if (checkBox[i].Enabled && (checkBox[i].Checked))
                            chk0 = false;
                    }
                    checkBox[4].Enabled = chk;
                    checkBox[4].Checked = !chk;
                    checkBox[5].Enabled = !chk0;
                    currentIndex = i1;
                }
            }
        }

        // SelectIndexChanged Event for ComboBox of HintCount
        private void toolStripComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes are ignored while the hint box is disabled.
            if (!toolStripComboBox1.Enabled)
                return;

            SetHintCount();
            button[0].Focus();
        }

        // Set HintCount
        private void SetHintCount()
        {
            // The visible index is shifted back to a position in the full range list, because
            // SetComboBoxItems removes entries from the front for some sizes: +1 for 1×7, +2 for
            // size 6 in either shape and for 5×5, and +3 for 1×5. Example: 6×6 with the first
            // entry selected gives 2, so hints range from 13 to 15.
            int i = toolStripComboBox1.SelectedIndex;
            if (orgDimension == 7 && gridDimensionY == 1) i = i + 1;
            else if (orgDimension == 6)
                i = i + 2;
            else if (orgDimension == 5)
            {
                i = i + 2;
                if (gridDimensionY == 1) i = i + 1;
            }
            // Each full-list position gives bounds that match the displayed text; an index below 0
            // or above 5 leaves lowLevel and highLevel unchanged.
            if (i == 0)
            {
                if (gridDimensionY == 1)
                {
                    lowLevel = 6;
                    highLevel = 7;
                }
                else
                {
                    lowLevel = 20;
                    highLevel = 24;
                }
                return;
            }
            if (i == 1)
            {
                if (gridDimensionY == 1)
                {
                    lowLevel = 5;
                    highLevel = 6;
                }
                else
                {
                    lowLevel = 16;
                    highLevel = 19;
                }
                return;
            }
            if (i == 2)
            {
                if (gridDimensionY == 1)
                {
                    lowLevel = 4;
                    highLevel = 5;
                }
                else
                {
                    lowLevel = 13;
                    highLevel = 15;
                }
                return;
            }

            if (i == 3)
            {
                if (gridDimensionY == 1)
                {
                    lowLevel = 3;
                    highLevel = 4;
                }
                else
                {
                    lowLevel = 10;
                    highLevel = 12;
                }
                return;
            }
            if (i == 4)
            {
                if (gridDimensionY == 1)
                {
                    lowLevel = 2;
                    highLevel = 3;
                }
                else
                {
                    lowLevel = 7;
                    highLevel = 9;
                }
                return;
            }
            if (i == 5)
            {
                if (gridDimensionY == 1)
                {
                    lowLevel = 1;
                    highLevel = 2;
                }
                else
                {
                    lowLevel = 4;
                    highLevel = 6;
                }
                return;
            }
        }

        // Set text of HintComboBox according to hints count
        private void SetHintLevel()
        {
            // SetComboBoxItems rebuilds the list for the current size first, so the index found
            // below is an index into the trimmed list.
            SetComboBoxItems();
            int i = -1;
            if (gridDimensionY == 1)
            {
                // The single-row ranges overlap, and the first match wins: 6 hints gives 0 and 5
                // gives 1. The size shift then lines up with the trimmed list; for example, 5
                // hints on 1×7 gives 1 - 1 = 0, the first remaining entry.
                if (nonEmpty >= 1 && nonEmpty <= 7)
                {
                    if (nonEmpty >= 6 && nonEmpty <= 7)
                        i = 0;
                    else if (nonEmpty >= 5 && nonEmpty <= 6)
                        i = 1;
                    else if (nonEmpty >= 4 && nonEmpty <= 5)
                        i = 2;
                    else if (nonEmpty >= 3 && nonEmpty <= 4)
                        i = 3;
                    else if (nonEmpty >= 2 && nonEmpty <= 3)
                        i = 4;
                    else if (nonEmpty >= 1 && nonEmpty <= 2)
                        i = 5;

                    if (orgDimension == 7) i--;
                    if (orgDimension == 6) i = i - 2;
                    if (orgDimension == 5) i = i - 3;
                }
                else
                    i = -1;
            }
            else if (gridDimensionY == orgDimension)
            {
                // For the square puzzle, counts from 4 to 24 are mapped. The 9×9 and 8×8 lists
                // have no entry below 10, so counts from 4 to 9 stay at -1 there. Example: 6×6
                // with 15 hints gives 2 - 2 = 0, which is the entry heading the trimmed list.
                if (nonEmpty >= 4 && nonEmpty <= 24)
                {
                    if (nonEmpty >= 20 && nonEmpty <= 24)
                        i = 0;
                    else if (nonEmpty >= 16 && nonEmpty <= 19)
                        i = 1;
                    else if (nonEmpty >= 13 && nonEmpty <= 15)
                        i = 2;
                    else if (nonEmpty >= 10 && nonEmpty <= 12)
                        i = 3;

                    // Only 7×7 keeps the 9-to-7 range, at index 4.
                    if (orgDimension == 7 && nonEmpty >= 7 && nonEmpty <= 9)
                        i = 4;

                    // The 6×6 and 5×5 lists have lost their two leading entries, so counts of 16
                    // and up drop to -1 or -2. Counts from 7 to 9 get index 2, and counts from 4
                    // to 6 get index 3.
                    if (orgDimension == 5 || orgDimension == 6)
                    {
                        i = i - 2;
                        if (nonEmpty >= 7 && nonEmpty <= 9)
                            i = 2;
                        else if (nonEmpty >= 4 && nonEmpty <= 6)
                            i = 3;
                    }
                }
                else
                    i = -1;
            }

            // A count whose shifted index falls before the shortened list is outside it too
            if (i < -1)
                i = -1;
            toolStripComboBox1.SelectedIndex = i;
            // When no entry fits, the box shows the raw count instead.
            if (i == -1)
                toolStripComboBox1.Text = nonEmpty.ToString();
        }

        // Event when changing puzzle dimension
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // If this event fires while changeDimension is false, it comes from a revert done in
            // code: the flag is set back and nothing else happens.
            if (!changeDimension)
            {
                changeDimension = true;
                return;
            }

            // A true result from SaveData aborts the change, and the selector is put back to
            // orgDimension with changeDimension cleared so that this revert is skipped.
            if (!saveData && SaveData())
            {
                changeDimension = false;
                comboBox1.Text = orgDimension.ToString();
                changeDimension = true;
                return;
            }

            // After SaveData, or with nothing unsaved, saveData is set true before the grid is
            // rebuilt.
            saveData = true;
            ChangeDimensionItem();
            toolStripComboBox1.SelectedIndex = 0;
            SetStatusLabel(1, "");
        }

        // Change Puzzle Dimension
        private void ChangeDimensionItem()
        {
            // The old canvas and cell TextBoxes are taken off the form before ResizeGridDimension
            // builds the grid for the new size.
            placeMode = -1;
            Controls.Remove(canvas);
            for (int i = 0; i < textBox.Length; i++)
                Controls.Remove(textBox[i]);
            ResizeGridDimension();

            // Block division is turned off for every size except 9 (index 0); at size 9 the block
            // option is disabled while the single-row shape is chosen.
            if (comboBox1.SelectedIndex > 0)
            {
                blockDivided = false;
                checkBox1.Checked = false;
            }
            else
            {
                if (radioButton2.Checked)
                    checkBox1.Enabled = false;
            }

            // The single-row shape is redrawn through ResetNumberTable(5), the square one through
            // DrawCanvas.
            if (radioButton2.Checked)
                ResetNumberTable(5);
            else
                DrawCanvas();

            if (radioButton1.Checked)
                this.Text = string.Format("隣はどっち ({0}x{1})", orgDimension, orgDimension);
            else if (radioButton2.Checked)
                this.Text = string.Format("隣はどっち (1x{0})", orgDimension);

            radioButton1.Text = string.Format("{0}x{1}パズル", orgDimension, orgDimension);
        }

        // Set items of ComboBox for Dimension
        private void SetComboBoxItems()
        {
            // Indices 0 to 4 map to sizes 9 down to 5, in the order of comboBox1_items; any other
            // index leaves the sizes as they were.
            int i = comboBox1.SelectedIndex;
            switch (i)
            {
                case 0:
                    gridDimensionX = orgDimension = 9;
                    break;
                case 1:
                    gridDimensionX = orgDimension = 8;
                    break;
                case 2:
                    gridDimensionX = orgDimension = 7;
                    break;
                case 3:
                    gridDimensionX = orgDimension = 6;
                    break;
                case 4:
                    gridDimensionX = orgDimension = 5;
                    break;
            }
            gridDimensionY = (radioButton2.Checked ? 1 : orgDimension);

            // Entries are removed from the higher index first so that the next index still names
            // the intended entry. In the square list, 9 and 8 lose the two smallest ranges, 7
            // loses the smallest, and 6 and 5 lose the two largest.
            toolStripComboBox1.Items.Clear();
            if (gridDimensionY == orgDimension)
            {
                toolStripComboBox1.Items.AddRange(toolStripComboBox1_choices);
                if (i == 0 || i == 1)
                {
                    toolStripComboBox1.Items.RemoveAt(5);
                    toolStripComboBox1.Items.RemoveAt(4);
                }
                else if (i == 2)
                    toolStripComboBox1.Items.RemoveAt(5);
                else if (i == 3 || i == 4)
                {
                    toolStripComboBox1.Items.RemoveAt(1);
                    toolStripComboBox1.Items.RemoveAt(0);
                }
            }
            else
            {
                // In the single-row list, 9 and 8 lose the smallest range, 7 loses the largest, 6
                // the two largest and 5 the three largest; SetHintCount and SetHintLevel undo this
                // front shift.
                toolStripComboBox1.Items.AddRange(toolStripComboBox1_choices0);
                if (i == 0 || i == 1)
                    toolStripComboBox1.Items.RemoveAt(5);
                else if (i == 2)
                    toolStripComboBox1.Items.RemoveAt(0);
                else if (i == 3 || i == 4)
                {
                    if (i == 4)
                        toolStripComboBox1.Items.RemoveAt(2);
                    toolStripComboBox1.Items.RemoveAt(1);
                    toolStripComboBox1.Items.RemoveAt(0);
                }
            }
        }

        // Change puzzle dimension to NxN on radioButton1Clicked
        private void radioButton1_Click(object sender, EventArgs e)
        {
            // Same guard as in comboBox1_SelectedIndexChanged; on an aborted change, radioButton2
            // is checked again with changeDimension cleared.
            if (!changeDimension)
            {
                changeDimension = true;
                return;
            }

            if (!saveData && SaveData())
            {
                changeDimension = false;
                radioButton2.Checked = true;
                changeDimension = true;
                return;
            }

            saveData = true;
            radioButton1.Checked = true;
            placeMode = -1;
            gridDimensionY = orgDimension;
            SetComboBoxItems();
            SetHintCount();
            ResetNumberTable(1);

            toolStripComboBox1.SelectedIndex = 0;
            // Every cell becomes an enabled, editable TextBox with no shading, while isReadOnly is
            // set true. That makes textBox_TextChanged ignore a cell until textBox_KeyDown clears
            // the flag for a typed digit.
            for (int i = 0; i < gridDimensionX * gridDimensionY; ++i)
            {
                textBox[i].Enabled = true;
                textBox[i].ReadOnly = false;
                isReadOnly[i] = true;
                backColor[i] = 0;
            }
            ButtonEnable();

            // Block division is offered only at size 9.
            if (orgDimension == 9)
            {
                checkBox1.Enabled = true;
            }

            this.Text = string.Format("隣はどっち ({0}x{1})", orgDimension, orgDimension);
            SetStatusLabel(1, "");
        }

        // Change puzzle dimension to 1xN on radioButton2clicked
        private void radioButton2_Click(object sender, EventArgs e)
        {
            if (!changeDimension)
            {
                changeDimension = true;
                return;
            }

            if (!saveData && SaveData())
            {
                changeDimension = false;
                radioButton1.Checked = true;
                changeDimension = true;
                return;
            }

            saveData = true;
            radioButton2.Checked = true;
            placeMode = -1;
            gridDimensionY = 1;
            SetComboBoxItems();
            SetHintCount();
            ResetNumberTable(5);
            ButtonEnable();

            toolStripComboBox1.SelectedIndex = 0;
            // Blocks cannot apply to a single row, so they are switched off; divideChecked is
            // set first so that the CheckedChanged event raised by the uncheck is skipped, and
            // the canvas is drawn again without the block lines.
            if (blockDivided)
            {
                divideChecked = true;
                checkBox1.Checked = false;
                blockDivided = false;
                divideChecked = false;
                DrawCanvas();
            }
            checkBox1.Enabled = false;
            this.Text = string.Format("隣はどっち (1x{0})", orgDimension);
            SetStatusLabel(1, "");
        }

        // Check Box to change Puzzle mode
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // A true flag means the change was made by code, so it is consumed and ignored.
            if (divideChecked)
            {
                divideChecked = false;
                return;
            }

            // If SaveData aborts, checkBox1 is set back to match blockDivided while the flag
            // suppresses the resulting event.
            if (!saveData && SaveData())
            {
                divideChecked = true;
                if (blockDivided)
                    checkBox1.Checked = true;
                else
                    checkBox1.Checked = false;
                // The flag is cleared here as well, in case no CheckedChanged event consumed it.
                divideChecked = false;
                return;
            }

            saveData = true;
            if (checkBox1.Checked)
                blockDivided = true;
            else
                blockDivided = false;
            placeMode = -1;

            // Turning blocks on or off restarts the puzzle: every cell becomes read-only and
            // unshaded, the table is reset, and only buttons 0 to 2 are passed to EnableButtons.
            // Toolbar buttons 0, 2, 3, 4 and those above 9 are enabled, while buttons 1 and 5 to 9
            // are disabled.
            SetHintCount();
            for (int i = 0; i < gridDimensionX * gridDimensionY; i++)
            {
                isReadOnly[i] = true;
                textBox[i].ReadOnly = true;
                backColor[i] = 0;
            }
            ResetNumberTable(1);

            buttonEnabled.Clear();
            for (int i = 0; i < 3; ++i)
                buttonEnabled.Add(i);
            EnableButtons();

            for (int i = 0; i < toolStripButton.Length; i++)
                if (i == 0 || (i > 1 && i < 5) || i > 9)
                    toolStripButton[i].Enabled = true;
                else
                    toolStripButton[i].Enabled = false;

            toolStripComboBox1.SelectedIndex = 0;
        }
    }
}
