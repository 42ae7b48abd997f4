/*
 * Handles the form's buttons, menu items and arrow check boxes for a grid of numeric text-box
 * cells, each cell having four arrow flags in arrowIndex. Commands share state through fields:
 * currentIndex is the selected cell (col + row * gridDimensionX, -1 for none), placeMode is the
 * working mode, cvData with cvCount is the undo/redo history, and saveData records whether the
 * current puzzle may be replaced without asking. Long work follows one pattern: a handler locks
 * the setup controls, leaves only toolStripButton[9] enabled, shows the wait cursor, clears
 * quitProcess and starts currentThread, and the menu handlers do nothing while that thread is
 * alive. Two buttons toggle their caption between a start label and a completion label, and the
 * caption decides which branch the next click runs. The worker in this file hands its results back
 * to the UI thread through Invoke.
 */
#region using define
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
#endregion

namespace WhichSide
{
    public partial class Form1 : Form
    {
        #region define checkbox-controls
        /// <summary>
        /// Keeps the selected cell's four arrow flags and the two group boxes in step: boxes 0 to 3
        /// map to arrowIndex[currentIndex][0..3], box 4 checks every enabled direction box and box
        /// 5 clears them all. Each branch sets currentIndex to -1 while it changes boxes in code,
        /// so the CheckedChanged events those changes raise stop at the first test instead of
        /// rerunning this logic, and restores it afterwards.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // This also returns when no cell is selected, since every branch writes
            // arrowIndex[currentIndex].
            if (currentIndex < 0) {
                return;
            }

            // Finds the sender's position in checkBox; a sender not in the array leaves index
            // equal to checkBox.Length.
            int index = 0;
            foreach (CheckBox cb in this.checkBox) {
                if (cb.Equals(sender)) {
                    break;
                }
                index++;
            }

            if (index < 4) { // In case of checkBox[0 - 3], sender is one of the checkBox[0 - 3]
                // Copies all four direction boxes into the selected cell's flags (checked 1,
                // unchecked 0), not only the sender, and records whether any box is unchecked and
                // whether any is checked.
                bool isUncheckedBox = false;
                bool isCheckedBox = false;
                for (int i = 0; i < 4; i++) {
                    if (!this.checkBox[i].Checked) {
                        isUncheckedBox = true;
                        this.arrowIndex[currentIndex][i] = 0;
                    } else if (this.checkBox[i].Checked) {
                        isCheckedBox = true;
                        this.arrowIndex[currentIndex][i] = 1;
                    }
                }

                // The mix decides boxes 4 and 5: all four checked checks and disables box 4; a mix
                // enables and clears both; none checked checks and disables box 5. Example:
                // checking the last unchecked direction box leaves isUncheckedBox false, so box 4
                // becomes checked and disabled. The sender's state only splits the cases, and
                // together the branches cover every mix.
                int oldindex = currentIndex;
                currentIndex = -1;
                if (this.checkBox[index].Checked) {
                    if (!isUncheckedBox) {
                        this.checkBox[4].Enabled = false;
                        this.checkBox[4].Checked = true;
                        this.checkBox[5].Enabled = true;
                        this.checkBox[5].Checked = false;
                    } else if (isUncheckedBox & isCheckedBox) {
                        this.checkBox[4].Enabled = true;
                        this.checkBox[4].Checked = false;
                        this.checkBox[5].Enabled = true;
                        this.checkBox[5].Checked = false;
                    }
                } else if (isUncheckedBox & isCheckedBox) {
                    this.checkBox[4].Enabled = true;
                    this.checkBox[4].Checked = false;
                    this.checkBox[5].Enabled = true;
                    this.checkBox[5].Checked = false;
                } else if (!isCheckedBox) {
                    this.checkBox[4].Enabled = true;
                    this.checkBox[4].Checked = false;
                    this.checkBox[5].Enabled = false;
                    this.checkBox[5].Checked = true;
                }
                currentIndex = oldindex;
            } else if (index == 4) { // In case sender is checkBox[4]
                // Box 4 checks each direction box that is unchecked and enabled and sets its flag
                // to 1; a disabled direction box keeps its flag. Box 4 is then disabled, so it
                // cannot be clicked off, and box 5 is enabled and cleared.
                int i = currentIndex;
                currentIndex = -1;
                for (int j = 0; j < this.checkBox.Length; j++) {
                    if (j < 4) {
                        if (!this.checkBox[j].Checked && this.checkBox[j].Enabled) {
                            this.checkBox[j].Checked = true;
                            this.arrowIndex[i][j] = 1;
                        }
                    } else if (j == 4) {
                        this.checkBox[j].Enabled = false;
                    } else if (j == 5) {
                        if (!this.checkBox[j].Enabled) {
                            this.checkBox[j].Enabled = true;
                        }
                        if (this.checkBox[j].Checked) {
                            this.checkBox[j].Checked = false;
                        }
                    }
                }
                currentIndex = i;
            } else if (index == 5) { // In case sender is checkBox[5]
                // Box 5 unchecks every checked direction box and sets its flag to 0 whether or not
                // the box is enabled, then enables and clears box 4 and disables box 5.
                int i = currentIndex;
                currentIndex = -1;
                for (int j = 0; j < this.checkBox.Length; j++) {
                    if (j < 4) {
                        if (this.checkBox[j].Checked) {
                            this.checkBox[j].Checked = false;
                            this.arrowIndex[i][j] = 0;
                        }
                    } else if (j == 4) {
                        if (!this.checkBox[j].Enabled) {
                            this.checkBox[j].Enabled = true;
                        }
                        if (this.checkBox[j].Checked) {
                            this.checkBox[j].Checked = false;
                        }
                    } else if (j == 5) {
                        this.checkBox[j].Enabled = false;
                    }
                }
                currentIndex = i;
            }
            // Redraws the arrows after any change and returns focus to the selected cell, which
            // relies on currentIndex having been restored above.
            GotoDrawArrow();
            this.textBox[currentIndex].Focus();
        }
        #endregion


        #region define menu-items on menustrip
        private void 読込ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing while a job started on currentThread is still running; the same guard
            // opens each menu handler below.
            if (this.currentThread != null && this.currentThread.IsAlive) {
                return;
            }
            ImportData();
        }

        private void 保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.currentThread != null && this.currentThread.IsAlive) {
                return;
            }
            ExportData();
        }

        /// <summary>
        /// Asks whether to save before the current puzzle is replaced, with wording chosen by
        /// placeMode being 0 or not. Returns true when the caller must stop: the user chose Cancel,
        /// or chose Yes and ExportData returned false. No returns false, so the caller goes on
        /// without saving.
        /// </summary>
        private bool SaveData()
        {
            bool rtn = false;

            string msg = this.placeMode == 0 ? "削除" : "変更";

            DialogResult result = CustomMessageBox.Show(this, string.Format("現在のパズルは{0}されます。\nパズルを保存しますか？", msg), "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes) {
                if (!ExportData()) {
                    rtn = true;
                }
            } else if (result == DialogResult.Cancel) {
                rtn = true;
            }
            return rtn;
        }

        private void ページ設定ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.currentThread != null && this.currentThread.IsAlive) {
                return;
            }

            OnSetPage();
        }

        private void プレビューToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.currentThread != null && this.currentThread.IsAlive) {
                return;
            }
            OnPrint(0);
        }

        private void 印刷ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.currentThread != null && this.currentThread.IsAlive) {
                return;
            }
            OnPrint(1);
        }
        #endregion


        #region define subroutines and functions of each button
        // On Click event of Undo Button
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            // cvData holds {col, row, value} entries with cvCount at the newest applied one, and
            // value 0 stands for an empty cell. Undo writes the entry's value into the cell and
            // stores the cell's previous text in the same slot, so the entry then holds what redo
            // must put back.
            if (this.cvData.Count < 1 || !this.toolStripButton[5].Enabled) {
                return;
            }

            // Leaving mode 4 for mode 3 skips deselecting the current cell; in other modes the
            // selected cell is deselected before the target cell is selected.
            if (this.placeMode == 4) {
                this.placeMode = 3;
            } else if (this.currentIndex >= 0) {
                SelectTextBox(this.currentIndex, false);
            }

            // Example: cvData = [{2,3,5}], cvCount 0, cell (2,3) showing 7. Undo sets
            // currentData[2,3] and the text to "5", replaces the entry with {2,3,7} and moves
            // cvCount to -1; redo then reads slot 0, restores "7" and puts {2,3,5} back.
            this.undoCount = this.cvCount;
            int col = this.cvData[this.undoCount][0];
            int row = this.cvData[this.undoCount][1];
            int index = col + row * this.gridDimensionX;
            string str = this.textBox[index].Text;
            this.cvMode = -1;
            this.currentData[col, row] = (this.cvData[this.undoCount][2] == 0) ? string.Empty : this.cvData[this.undoCount][2].ToString();
            SelectTextBox(index, true);
            this.textBox[index].Text = this.currentData[col, row];
            this.cvData.RemoveAt(this.undoCount);
            // The previous text must be empty or an integer, since int.Parse throws on anything
            // else.
            int val = (str.Equals(string.Empty)) ? 0 : int.Parse(str);
            this.cvData.Insert(this.undoCount, new int[] { col, row, val });

            // After undo redoCount equals cvCount, and redo reads cvCount + 1, which is the slot
            // just undone.
            this.undoCount--;
            this.cvCount = this.undoCount;
            this.redoCount = this.cvCount;
            this.cvMode = 0;

            ButtonEnable();
            SetStatusLabel(1, "");
            // Status field 2 is left untouched while timer1 runs.
            if (!this.timer1.Enabled) {
                SetStatusLabel(2, "");
            }
        }

        // On Click event of Redo Button
        private void toolStripButton6_Click(object sender, EventArgs e)
        {
            if (!this.toolStripButton[6].Enabled) {
                return;
            }

            this.cvMode = -1;
            if (this.currentIndex >= 0) {
                SelectTextBox(this.currentIndex, false);
            }

            // Redo applies the entry just above cvCount with the same swap as undo, so repeated
            // undo and redo move one slot back and forth.
            this.redoCount = this.cvCount + 1;
            int col = this.cvData[this.redoCount][0];
            int row = this.cvData[this.redoCount][1];
            int index = col + row * this.gridDimensionX;
            string str = this.textBox[index].Text;
            this.currentData[col, row] = (this.cvData[this.redoCount][2] == 0) ? string.Empty : this.cvData[this.redoCount][2].ToString();

            SelectTextBox(index, true);
            this.textBox[index].Text = this.currentData[col, row];

            this.cvData.RemoveAt(this.redoCount);
            int val = (str.Equals(string.Empty)) ? 0 : int.Parse(str);
            this.cvData.Insert(this.redoCount, new int[] { col, row, val });

            this.cvCount = this.redoCount;
            this.cvMode = 0;

            ButtonEnable();
        }

        // On Click event of toolStripButton7
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            if (!this.toolStripButton[7].Enabled) {
                return;
            }
            GetSolubleCell();
        }

        // On Click event of toolStripButton8
        private void toolStripButton8_Click(object sender, EventArgs e)
        {
            if (!this.toolStripButton[8].Enabled) {
                return;
            }
            if (this.placeMode != 3 && this.placeMode != 4) {
                return;
            }
            if (this.currentIndex < 0) {
                return;
            }

            // Splits currentIndex into column and row. Example with gridDimensionX 9: index 23
            // gives column 5, row 2, shown 1-based in the status text as row 3, column 6.
            int testCol = this.currentIndex % this.gridDimensionX;
            int testRow = this.currentIndex / this.gridDimensionX;
            string strValues = string.Format("(ヒント){0}行{1}列の候補：", testRow + 1, testCol + 1);
            List<string> valuesToUse = GetValueToUse(testCol, testRow);
            // Joins the candidates with ", " and no trailing separator; an empty list leaves only
            // the prefix.
            for (int i = 0; i < valuesToUse.Count; i++) {
                if (i < valuesToUse.Count - 1) {
                    strValues += valuesToUse[i] + ", ";
                } else {
                    strValues += valuesToUse[i];
                }
            }
            SetStatusLabel(1, strValues);
            this.textBox[currentIndex].Focus();
        }

        // On Click event of toolStripButton9
        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            // This is the one tool button left enabled while a background job runs.
            QuitProcess(false);
        }

        // On Click event of toolStripButton10
        private void toolStripButton10_Click(object sender, EventArgs e)
        {
            // A visible help window is kept; otherwise a new HelpDlg is created and owned by this
            // form, so it stays in front of it and closes with it. helpDlg must already hold an
            // instance, since its Visible is read first.
            if (this.helpDlg.Visible) {
                return;
            }

            this.helpDlg = new HelpDlg();
            this.AddOwnedForm(this.helpDlg);
            this.helpDlg.Show();
        }

        // On Click event of toolStipButton11
        private void toolStripButton11_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // On Click event of button[0]
        private void button0_Click(object sender, EventArgs e)
        {
            if (!this.button[0].Enabled) {
                return;
            }
            // A choice in toolStripComboBox1 is required before anything is reset.
            if (this.toolStripComboBox1.SelectedIndex < 0) {
                CustomMessageBox.Show(this, "「ヒントマスの数」の選択肢からいずれかを選んで下さい。", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // placeMode 0 selects SaveData's first wording.
            int tempMode = this.placeMode;
            this.placeMode = 0;
            // The puzzle is not saved yet (saveData false), so the user is asked first. SaveData
            // returning true stops the generation and gives the puzzle its mode back.
            if (!this.saveData && SaveData()) {
                this.placeMode = tempMode;
                return;
            }

            // From here the old puzzle is discarded: saveData is set so later prompts are skipped
            // until FollowHandMakePuzzle clears it, the dualPoint markers are emptied and the
            // table is reset with flags 0.
            this.saveData = true;
            this.dualHit = false;
            this.dualPoint.Clear();
            DrawCanvas();
            ResetNumberTable(0);

            // Locks the setup controls, empties buttonEnabled before EnableButtons and leaves only
            // toolStripButton[9] enabled, so the quit command is the only tool button available
            // while the thread runs.
            this.toolStripComboBox1.Enabled = false;
            this.groupBox1.Enabled = false;
            this.groupBox2.Enabled = false;
            this.radioButton1.Enabled = false;
            this.radioButton2.Enabled = false;
            this.checkBox1.Enabled = false;
            buttonEnabled.Clear();
            EnableButtons();
            for (int i = 0; i < this.toolStripButton.Length; i++) {
                if (i == 9) {
                    this.toolStripButton[i].Enabled = true;
                } else {
                    this.toolStripButton[i].Enabled = false;
                }
            }
            SetStatusLabel(1, "");
            SetStatusLabel(2, "");

            this.Cursor = Cursors.WaitCursor;
            EnableTimer(true);
            quitProcess = false;
            // PlaceNumberOnTable gets an empty point list here, where the pattern button passes
            // the cells from GetInitialPattern.
            this.currentThread = new Thread(PlaceNumberOnTable);
            this.currentThread.Start(new List<Point>());
        }

        // On Click event of button[1]
        private void button1_Click(object sender, EventArgs e)
        {
            if (!this.button[1].Enabled) {
                return;
            }

            // The caption decides the branch: the first label opens manual entry, the second
            // finishes it and checks it.
            if (this.button[1].Text.Equals("入力出題(&M)")) {
                // Compile current puzzle as user puzzle
                if (placeMode >= 0) {
                    // Setting currentIndex to -1 also makes checkBox_CheckedChanged return at once
                    // while the dialog and reset run.
                    this.currentIndex = -1;
                    bool isEntered = false;
                    for (int i = 0; i < this.orgDimension * this.orgDimension; i++) {
                        if (!this.textBox[i].Text.Equals(string.Empty)) {
                            isEntered = true;
                            break;
                        }
                    }
                    // With any of the first orgDimension * orgDimension boxes filled, the user is
                    // asked whether to reuse the grid; Cancel, or SaveData returning true, leaves
                    // everything unchanged. Yes passes flags 3 to HandMakePuzzle, No redraws the
                    // canvas and passes 0; an empty grid or placeMode below 0 goes straight in
                    // with flags 0.
                    if (isEntered) {
                        confirmItem = 0;
                        DialogResult result = CustomMessageBox.Show(this, "現在のパズルを利用しますか？", "確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (result.Equals(DialogResult.Cancel)) {
                            return;
                        }
                        if (!saveData && SaveData()) {
                            return;
                        }

                        saveData = true;
                        int flags = 3;
                        if (result.Equals(DialogResult.No)) {
                            flags = 0;
                            DrawCanvas();
                        }
                        HandMakePuzzle(flags);
                        return;
                    } else {
                        HandMakePuzzle(0);
                        return;
                    }
                } else {
                    HandMakePuzzle(0);
                    return;
                }

            } else if (this.button[1].Text.Equals("出題完了(&M)")) {
                // Finishing entry empties the undo history, with cvCount -1 meaning no applied
                // entry, before the typed grid becomes the puzzle.
                this.dualHit = false;
                this.dualPoint.Clear();
                this.cvData.Clear();
                this.undoCount = this.redoCount = 0;
                this.cvCount = -1;
                SetStatusLabel(1, "");

                // Get user input
                this.nonEmpty = 0;
                // Each filled box becomes a read-only given (foreColor 0, backColor 1) and its
                // trimmed text goes into solutionData; empty boxes stay editable (foreColor 1,
                // backColor 0). nonEmpty ends as the number of filled boxes.
                for (int j = 0; j < this.gridDimensionY; j++) {
                    for (int i = 0; i < this.gridDimensionX; i++) {
                        int index = i + j * this.gridDimensionX;
                        this.solutionData[i, j] = this.textBox[index].Text.Trim();
                        if (!this.textBox[index].Text.Equals(string.Empty)) {
                            this.textBox[index].ReadOnly = true;
                            this.isReadOnly[index] = true;
                            this.foreColor[index] = 0;
                            this.backColor[index] = 1;
                            this.nonEmpty++;
                        } else {
                            this.textBox[index].ReadOnly = false;
                            this.isReadOnly[index] = false;
                            this.foreColor[index] = 1;
                            this.backColor[index] = 0;
                        }
                    }
                }

                if (this.nonEmpty > 0) {
                    // Checks every cell's arrows with ConfirmArrowStatus against currentData and
                    // stops at the first failure; testCol and testRow then hold the cell it
                    // reports, which may be a neighbour of the cell tested. Example: a failure
                    // reported at column 4, row 2 is shown as row 3, column 5.
                    int testCol = -1, testRow = -1;
                    bool result = true;
                    for (int j = 0; j < this.gridDimensionY; j++) {
                        for (int i = 0; i < this.gridDimensionX; i++) {
                            testCol = i;
                            testRow = j;
                            result = ConfirmArrowStatus(ref testCol, ref testRow, this.currentData);
                            if (!result) {
                                break;
                            }
                        }
                        if (!result) {
                            break;
                        }
                    }
                    if (!result) {
                        SelectTextBox(this.currentIndex, false);
                        DialogResult rslt = CustomMessageBox.Show(this, string.Format("{0}行{1}列の矢印に表示ミスがあります\n", testRow + 1, testCol + 1)
                                 + "出題を終了しますか？", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        // No returns with the completion caption still showing, so the user can
                        // correct arrows and click again.
                        if (rslt.Equals(DialogResult.No)) {
                            return;
                        }
                    }
                    // Accepted entry: the caption goes back to the first label, controls are
                    // locked as for other jobs, and GetWholeSolution runs on a worker thread.
                    SelectTextBox(this.currentIndex, false);
                    this.button[1].Text = "入力出題(&M)";
                    this.currentIndex = -1;
                    this.toolStripComboBox1.Enabled = false;
                    this.groupBox1.Enabled = false;
                    this.groupBox2.Enabled = false;
                    this.radioButton1.Enabled = false;
                    this.radioButton2.Enabled = false;
                    this.checkBox1.Enabled = false;
                    buttonEnabled.Clear();
                    EnableButtons();
                    for (int i = 0; i < this.toolStripButton.Length; i++) {
                        if (i == 9) {
                            this.toolStripButton[i].Enabled = true;
                        } else {
                            this.toolStripButton[i].Enabled = false;
                        }
                    }
                    this.Cursor = Cursors.WaitCursor;
                    SetStatusLabel(1, "解答検証中...");
                    quitProcess = false;
                    this.currentThread = new Thread(GetWholeSolution);
                    this.currentThread.Start();
                } else { // In the case the textBox is empty
                    // With nothing typed, entry ends without a puzzle: placeMode -1, every cell
                    // marked read-only, caption reset.
                    if (this.currentIndex >= 0) {
                        SelectTextBox(this.currentIndex, false);
                    }
                    this.placeMode = -1;
                    this.button[1].Text = "入力出題(&M)";
                    for (int q = 0; q < this.isReadOnly.Length; q++) {
                        this.isReadOnly[q] = true;
                    }
                    ButtonEnable();
                }
            }
        }
        /// <summary>
        /// Switches into manual entry: completion caption, placeMode 1, table reset with the given
        /// flags, empty undo history with cvCount -1, timer stopped and setup controls locked.
        /// buttonEnabled lists button 1 and every button from index 7 up for EnableButtons, and
        /// only tool buttons above index 9 stay enabled.
        /// </summary>
        private void HandMakePuzzle(int flags)
        {
            this.button[1].Text = "出題完了(&M)";
            this.placeMode = 1;
            ResetNumberTable(flags);

            this.cvData.Clear();
            this.cvMode = this.undoCount = this.redoCount = 0;
            this.cvCount = -1;

            if (this.timer1.Enabled) {
                EnableTimer(false);
            }
            this.toolStripComboBox1.Enabled = false;
            this.groupBox1.Enabled = false;
            this.groupBox2.Enabled = false;
            this.radioButton1.Enabled = false;
            this.radioButton2.Enabled = false;
            this.checkBox1.Enabled = false;
            buttonEnabled.Clear();
            for (int i = 0; i < this.button.Length; i++) {
                if (i == 1 || i >= 7) {
                    buttonEnabled.Add(i);
                }
            }
            EnableButtons();
            for (int i = 0; i < this.toolStripButton.Length; i++) {
                if (i > 9) {
                    this.toolStripButton[i].Enabled = true;
                } else {
                    this.toolStripButton[i].Enabled = false;
                }
            }
            SetStatusLabel(1, "出題が完了したら「出題完了」ボタンをクリックして下さい。");
            SetStatusLabel(2, "");
        }

        /// <summary>
        /// Sets placeMode 3 and marks the puzzle unsaved, so the next command that replaces it asks
        /// through SaveData first; then applies the hint level, refreshes the buttons and starts
        /// the timer.
        /// </summary>
        private void FollowHandMakePuzzle()
        {
            this.placeMode = 3;
            this.saveData = false;
            SetHintLevel();
            ButtonEnable();
            EnableTimer(true);
        }

        // Confirm arrow-status of the cell is correct
        private bool ConfirmArrowStatus(ref int col, ref int row, string[,] tempdata)
        {
            // Checks one cell's four flags against tempdata and returns false at the first
            // problem. Flag 0 must be set toward a smaller column, 1 toward a larger column, 2
            // toward a smaller row and 3 toward a larger row. col and row are ref, so a failure
            // caused by another cell moves them to that cell for the caller to report.
            bool rtn = true;
            int index = col + row * this.gridDimensionX;
            int tempIndex, value, cellValue;
            string tempstr = tempdata[col, row];
            // A cell with no arrow always fails, even when empty; an empty cell with any arrow
            // passes.
            if (this.arrowIndex[index][0] == 0 && this.arrowIndex[index][1] == 0 && this.arrowIndex[index][2] == 0 && this.arrowIndex[index][3] == 0) {
                rtn = false;
            } else if (!tempstr.Equals(string.Empty)) {
                List<string> findValues = GetUsedValues(col, row, tempdata);
                if (findValues.Contains(tempdata[col, row])) {
                    rtn = false;
                } else if (tempdata[col, row].Equals("1") || tempdata[col, row].Equals(this.orgDimension.ToString())) {
                    if (!(this.arrowIndex[index][0] + this.arrowIndex[index][1] == 1 && (gridDimensionY != orgDimension || this.arrowIndex[index][2] + this.arrowIndex[index][3] == 1))) {
                        rtn = false;
                    }
                } else {
                    // Other values need every cell in the row whose value differs by exactly 1 to
                    // be pointed at, and that cell to point back; the cell itself differs by 0 and
                    // is skipped. Example: 5 at column 2 and 6 at column 4 need flag 1 here and
                    // flag 0 at column 4; if only the latter is missing, col becomes 4 before
                    // returning false.
                    cellValue = int.Parse(tempdata[col, row]);
                    for (int i = 0; i < this.gridDimensionX; i++) {
                        tempIndex = i + row * this.gridDimensionX;
                        if (!tempdata[i, row].Equals(string.Empty)) {
                            value = int.Parse(tempdata[i, row]);
                            if (Math.Abs(cellValue - value) == 1) {
                                if (col < i && this.arrowIndex[index][1] != 1 || i < col && this.arrowIndex[index][0] != 1) {
                                    rtn = false;
                                    break;
                                } else if (col < i && this.arrowIndex[tempIndex][0] != 1 || i < col && this.arrowIndex[tempIndex][1] != 1) {
                                    col = i;
                                    rtn = false;
                                    break;
                                }
                            }
                        }
                    }

                    // The column pass runs only when the row pass succeeded and the grid has more
                    // than one row, using flags 3 and 2 the same way for cells below and above; a
                    // failure at the other cell moves row instead.
                    if (rtn && this.gridDimensionY > 1) {
                        for (int j = 0; j < gridDimensionY; j++) {
                            tempIndex = col + j * this.gridDimensionX;
                            if (!tempdata[col, j].Equals(string.Empty)) {
                                value = int.Parse(tempdata[col, j]);
                                if (Math.Abs(cellValue - value) == 1) {
                                    if (row < j && this.arrowIndex[index][3] != 1 || j < row && this.arrowIndex[index][2] != 1) {
                                        rtn = false;
                                        break;
                                    } else if (row < j && this.arrowIndex[tempIndex][2] != 1 || j < row && this.arrowIndex[tempIndex][3] != 1) {
                                        row = j;
                                        rtn = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rtn;
        }

        // On Click event of button[2]
        private void button2_Click(object sender, EventArgs e)
        {
            if (!this.button[2].Enabled) {
                return;
            }

            // The caption decides the branch: the first label opens pattern editing, any other
            // caption finishes it.
            if (this.button[2].Text.Equals("パターン出題(&P)")) {
                if (this.placeMode >= 0) {
                    // placeMode 2 selects SaveData's second wording, and the old mode is put back
                    // on Cancel or when SaveData returns true. A grid counts as in use when any
                    // cell has backColor 1.
                    int tempMode = this.placeMode;
                    this.placeMode = 2;
                    bool isSelected = false;
                    int index;
                    for (index = 0; index < this.backColor.Length; index++) {
                        if (this.backColor[index] == 1) {
                            isSelected = true;
                            break;
                        }
                    }
                    if (isSelected) {
                        confirmItem = 0;
                        DialogResult result = CustomMessageBox.Show(this, "現在のパズルを利用しますか？", "確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (result.Equals(DialogResult.Cancel)) {
                            this.placeMode = tempMode;
                            return;
                        }
                        if (!saveData && SaveData()) {
                            this.placeMode = tempMode;
                            return;
                        }

                        saveData = true;
                        // Yes keeps the layout: flags 4 when the puzzle was already in pattern
                        // mode (tempMode, since placeMode was set to 2 above), otherwise 2. No
                        // uses 0 for an empty grid.
                        int flags = 0;
                        if (result.Equals(DialogResult.Yes)) {
                            if (tempMode == 2) {
                                flags = 4;
                            } else {
                                flags = 2;
                            }
                        }
                        MakePatternedPuzzle(flags);
                        DrawCanvas();
                        return;
                    } else {
                        MakePatternedPuzzle(0);
                        return;
                    }
                } else {
                    // With placeMode below 0, pattern editing opens with flags 1.
                    MakePatternedPuzzle(1);
                    return;
                }
            } else {
                // Finishing the pattern: the caption is reset first, the pattern is read with
                // GetInitialPattern, and nonEmpty counts the cells with backColor 1.
                this.dualHit = false;
                this.dualPoint.Clear();
                SetStatusLabel(1, "");
                this.button[2].Text = "パターン出題(&P)";
                List<Point> initialPattern = GetInitialPattern();
                this.nonEmpty = 0;
                bool isSelected = false;
                for (int i = 0; i < this.backColor.Length; i++) {
                    if (this.backColor[i] == 1) {
                        if (!isSelected) {
                            isSelected = true;
                        }
                        this.nonEmpty++;
                    }
                }

                // No coloured cells returns to setup: setup controls are enabled again except
                // groupBox2, checkBox1 only for a square grid with orgDimension 9, and placeMode
                // becomes -1.
                if (!isSelected) {
                    this.toolStripComboBox1.Enabled = true;
                    this.groupBox1.Enabled = true;
                    this.groupBox2.Enabled = false;
                    this.radioButton1.Enabled = true;
                    this.radioButton2.Enabled = true;
                    if (this.orgDimension == 9 && this.gridDimensionY == this.gridDimensionX) {
                        this.checkBox1.Enabled = true;
                    }
                    ButtonEnable();
                    this.placeMode = -1;
                    return;
                } else {
                    // Minimum coloured cells, enforced only with radioButton1 checked:
                    // orgDimension - 1 for a grid of several rows, 2 for a single row. Example:
                    // orgDimension 9 gives 8, orgDimension 6 gives 5.
                    int lower = (this.gridDimensionY > 1) ? (8 + this.orgDimension - 9) : 2;
                    if (this.radioButton1.Checked && this.nonEmpty < lower) {
                        DialogResult result = CustomMessageBox.Show(this, string.Format("ヒントマス(着色マス)は{0}個以上にして下さい。\n", lower) + "出題を続けますか？",
                            "警告", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        // No abandons the pattern with placeMode 0 and focus on button 0; Yes puts
                        // the completion caption back so more cells can be added. Either way no
                        // job starts.
                        if (result.Equals(DialogResult.No)) {
                            this.placeMode = 0;
                            ButtonEnable();
                            this.button[0].Focus();
                            return;
                        } else if (result.Equals(DialogResult.Yes)) {
                            this.button[2].Text = "出題完了(&P)";
                            return;
                        }
                    }

                    // Enough cells: placeMode 2, controls locked as for other jobs, and
                    // PlaceNumberOnTable runs on a worker thread with the pattern as its argument.
                    this.placeMode = 2;
                    buttonEnabled.Clear();
                    EnableButtons();
                    for (int j = 0; j < this.toolStripButton.Length; j++) {
                        if (j == 9) {
                            this.toolStripButton[j].Enabled = true;
                        } else {
                            this.toolStripButton[j].Enabled = false;
                        }
                    }
                    this.Cursor = Cursors.WaitCursor;
                    EnableTimer(true);
                    quitProcess = false;
                    this.currentThread = new Thread(PlaceNumberOnTable);
                    this.currentThread.Start(initialPattern);
                }
            }
        }
        /// <summary>
        /// Switches into pattern editing: completion caption, placeMode 2, table reset with the
        /// given flags, timer stopped and setup controls locked. Only button 2 is listed in
        /// buttonEnabled and only tool buttons above index 9 stay enabled; unlike HandMakePuzzle,
        /// the undo history is left as it is.
        /// </summary>
        private void MakePatternedPuzzle(int flags)
        {
            this.button[2].Text = "出題完了(&P)";
            this.placeMode = 2;
            ResetNumberTable(flags);

            if (this.timer1.Enabled) {
                EnableTimer(false);
            }
            this.toolStripComboBox1.Enabled = false;
            this.groupBox1.Enabled = false;
            this.groupBox2.Enabled = false;
            this.radioButton1.Enabled = false;
            this.radioButton2.Enabled = false;
            this.checkBox1.Enabled = false;
            buttonEnabled.Clear();
            buttonEnabled.Add(2);
            EnableButtons();
            for (int i = 0; i < this.toolStripButton.Length; i++) {
                if (i > 9) {
                    this.toolStripButton[i].Enabled = true;
                } else {
                    this.toolStripButton[i].Enabled = false;
                }
            }
            SetStatusLabel(1, "パターンが確定したら「パターン完了」ボタンをクリックして下さい。");
            SetStatusLabel(2, "");
        }

        // On Click event of button[3]
        private void button3_Click(object sender, EventArgs e)
        {
            if (!this.button[3].Enabled) {
                return;
            }
            // Same routine as toolStripButton7.
            GetSolubleCell();
        }
        /// <summary>
        /// Finds and highlights the next cell that can be decided without filling it in;
        /// button4_Click does the filling. It tries a cell with a single candidate first, then
        /// NextSpecificCellValue with arguments 0 to 7 until one returns a value, and when both
        /// fail starts GetUnspecCellValues on a worker thread. hitAlone tells the next
        /// button4_Click that currentIndex already holds a single-candidate cell.
        /// </summary>
        private void GetSolubleCell()
        {
            isNext = false;
            // currentIndex equal to the cell count lies past the last cell and is treated as no
            // selection.
            if (this.currentIndex == this.gridDimensionX * this.gridDimensionY) {
                currentIndex = -1;
            }

            // Without a selection the first empty cell is the start point; a full grid returns
            // here before the wait cursor is set.
            if (currentIndex < 0) {
                for (int i = 0; i < this.gridDimensionX * this.gridDimensionY; i++) {
                    if (this.textBox[i].Text.Equals(string.Empty)) {
                        currentIndex = i;
                        break;
                    }
                }
                if (currentIndex < 0) {
                    return;
                }
            }
            SelectTextBox(this.currentIndex, false);

            this.Cursor = Cursors.WaitCursor;
            this.hitAlone = false;
            string findvalue = string.Empty;
            List<string> valuesToUse;

            // The search is cyclic and starts after currentIndex, visiting every other cell once.
            // Example: with 81 cells and currentIndex 79, j runs 80 to 159 and visits index 80,
            // then 0 to 78; cell 79 itself is not tested.
            int n = this.gridDimensionX * this.gridDimensionY;
            for (int j = currentIndex + 1; j < n + currentIndex; j++) {
                int index = (j < n) ? j : j - n;
                if (this.textBox[index].Text.Equals(string.Empty)) {
                    valuesToUse = GetValueToUse(index % this.gridDimensionX, index / this.gridDimensionX);
                    if (valuesToUse.Count == 1) {
                        this.currentIndex = index;
                        this.hitAlone = true;
                        findvalue = valuesToUse[0];
                        break;
                    }
                }
            }
            if (findvalue.Equals(string.Empty)) {
                for (int j = 0; j < 8; j++) {
                    findvalue = NextSpecificCellValue(j);
                    if (!findvalue.Equals(string.Empty)) {
                        break;
                    }
                }
            }
            this.Cursor = Cursors.Arrow;

            if (findvalue.Equals(string.Empty)) {
                StartGetCellValues();
            } else {
                // A cell listed in dualPoint has no unique value and the status line says so; the
                // candidate-list button is then enabled for the highlighted cell.
                if (this.dualPoint.Contains(new Point(this.currentIndex % this.gridDimensionX, this.currentIndex / this.gridDimensionX))) {
                    SetStatusLabel(1, "唯一解はありません！");
                } else {
                    SetStatusLabel(1, "");
                }
                SelectTextBox(this.currentIndex, true);
                this.textBox[this.currentIndex].Focus();
                this.toolStripButton[8].Enabled = true;
            }
        }

        // On Click event of button[4] (ANSWER FOR ONE CELL BUTTON)
        private void button4_Click(object sender, EventArgs e)
        {
            // Fills one cell with a value that can be decided; a wait cursor means a search is
            // already running, so the click is ignored.
            if (!this.button[4].Enabled) {
                return;
            }

            if (this.Cursor.Equals(Cursors.WaitCursor)) { return; }

            this.isNext = true;
            if (this.currentIndex < 0) {
                for (int i = 0; i < this.gridDimensionX * this.gridDimensionY; i++) {
                    if (this.textBox[i].Text.Equals(string.Empty)) {
                        this.currentIndex = i;
                        break;
                    }
                }
                if (this.currentIndex < 0) {
                    return;
                }
            } else {
                SelectTextBox(this.currentIndex, false);
            }

            this.placeMode = 3;
            string findvalue = string.Empty;

            this.Cursor = Cursors.WaitCursor;
            List<string> valuesToUse = new List<string>();
            int n, j, val;

            // When GetSolubleCell found a single-candidate cell, its candidate list is read again
            // and the only entry used.
            if (this.hitAlone) {
                valuesToUse = GetValueToUse(this.currentIndex % this.gridDimensionX, this.currentIndex / this.gridDimensionX);
                findvalue = valuesToUse[0];
                this.hitAlone = false;
            } else {
                // An empty selected cell is stepped back by one so the cyclic scan, which starts
                // after currentIndex, tests it first. Example: with 81 cells and empty cell 10
                // selected, currentIndex becomes 9 and the scan visits 10 to 80, then 0 to 8.
                this.currentIndex = this.textBox[this.currentIndex].Text.Equals(string.Empty) ? this.currentIndex - 1 : this.currentIndex;

                n = this.gridDimensionX * this.gridDimensionY;
                for (j = this.currentIndex + 1; j < n + this.currentIndex; j++) {
                    int index = (j < n) ? j : j - n;
                    if (this.textBox[index].Text.Equals(string.Empty)) {
                        valuesToUse = GetValueToUse(index % this.gridDimensionX, index / this.gridDimensionX);
                        if (valuesToUse.Count == 1) {
                            this.currentIndex = index;
                            findvalue = valuesToUse[0];
                            break;
                        }
                    }
                }
                if (findvalue.Equals(string.Empty)) {
                    for (val = 0; val < 8; val++) {
                        findvalue = NextSpecificCellValue(val);
                        if (!findvalue.Equals(string.Empty)) {
                            break;
                        }
                    }
                }
            }
            this.Cursor = Cursors.Arrow;
            this.cvMode = 0;
            // currentData is cleared before the text is set, and foreColor 2 keeps the cell out of
            // button5_Click's test, which looks only for foreColor 1. The undo button is enabled
            // and the candidate-list button disabled.
            if (!findvalue.Equals(string.Empty)) {
                this.currentData[this.currentIndex % this.gridDimensionX, this.currentIndex / this.gridDimensionX] = string.Empty;
                this.foreColor[this.currentIndex] = 2;
                this.textBox[this.currentIndex].Text = findvalue;
                SelectTextBox(this.currentIndex, true);

                if (!this.toolStripButton[5].Enabled) {
                    this.toolStripButton[5].Enabled = true;
                }
                if (this.toolStripButton[8].Enabled) {
                    this.toolStripButton[8].Enabled = false;
                }
                if (this.dualPoint.Contains(new Point(this.currentIndex % this.gridDimensionX, this.currentIndex / this.gridDimensionX))) {
                    SetStatusLabel(1, "唯一解はありません！");
                } else {
                    SetStatusLabel(1, "");
                }
            } else {
                // No decidable cell: if currentData still has an empty cell the full search runs
                // on a worker thread, otherwise the buttons are only refreshed. The inner break
                // leaves just the column loop, but found stays true.
                bool found = false;
                for (val = 0; val < this.gridDimensionY; val++) {
                    for (j = 0; j < this.gridDimensionX; j++) {
                        if (this.currentData[j, val].Equals(string.Empty)) {
                            found = true;
                            break;
                        }
                    }
                }
                if (found) {
                    StartGetCellValues();
                } else {
                    ButtonEnable();
                }
            }
        }
        /// <summary>
        /// Shared launcher for GetUnspecCellValues: locks the setup controls, leaves only
        /// toolStripButton[9] enabled, sets the wait cursor and status text, clears quitProcess and
        /// starts the worker.
        /// </summary>
        private void StartGetCellValues()
        {
            this.toolStripComboBox1.Enabled = false;
            this.groupBox1.Enabled = false;
            this.groupBox2.Enabled = false;
            this.radioButton1.Enabled = false;
            this.radioButton2.Enabled = false;
            this.checkBox1.Enabled = false;
            buttonEnabled.Clear();
            EnableButtons();
            for (int i = 0; i < this.toolStripButton.Length; i++) {
                if (i == 9) {
                    this.toolStripButton[i].Enabled = true;
                } else {
                    this.toolStripButton[i].Enabled = false;
                }
            }
            this.Cursor = Cursors.WaitCursor;
            SetStatusLabel(1, "解答検証中...");
            quitProcess = false;
            this.currentThread = new Thread(GetUnspecCellValues);
            this.currentThread.Start();
        }

        // On Click event of button[5] (SOLVE BUTTON)
        private void button5_Click(object sender, EventArgs e)
        {
            if (this.currentIndex >= 0) {
                SelectTextBox(this.currentIndex, false);
            }

            // placeMode 4 is the mode the undo handler turns back into 3.
            this.placeMode = 4;
            this.isSolved = false;
            // isSolved becomes true when any editable cell holds text with foreColor 1, as opposed
            // to foreColor 2 from button4_Click; both loops stop at the first such cell.
            for (int row = 0; row < this.gridDimensionY; row++) {
                for (int col = 0; col < this.gridDimensionX; col++) {
                    int index = col + row * this.gridDimensionX;
                    if (!this.isReadOnly[index] && !this.textBox[index].Text.Equals(string.Empty) && this.foreColor[index] == 1) {
                        this.isSolved = true;
                        break;
                    }
                }
                if (isSolved) {
                    break;
                }
            }
            this.toolStripComboBox1.Enabled = false;
            this.groupBox1.Enabled = false;
            this.groupBox2.Enabled = false;
            this.radioButton1.Enabled = false;
            this.radioButton2.Enabled = false;
            this.checkBox1.Enabled = false;
            buttonEnabled.Clear();
            EnableButtons();
            for (int i = 0; i < this.toolStripButton.Length; i++) {
                if (i == 9) {
                    this.toolStripButton[i].Enabled = true;
                } else {
                    this.toolStripButton[i].Enabled = false;
                }
            }
            this.Cursor = Cursors.WaitCursor;
            SetStatusLabel(1, "解答検証中...");
            quitProcess = false;
            this.currentThread = new Thread(SolveAllAtOnece);
            this.currentThread.Start();
        }
        /// <summary>
        /// Runs on the worker thread started by button5_Click. It counts read-only cells into
        /// nonEmpty, calls GetWholeSolution on this same thread, keeps IsAllSolved(solutionData) as
        /// unique, then compares currentData with solutionData cell by cell: result turns false
        /// where a cell differs from a non-empty solution value, and unentered turns true where it
        /// differs from an empty one. The three flags go to followSolveAllDelegate through Invoke,
        /// which runs it on the UI thread and waits for it to return.
        /// </summary>
        private void SolveAllAtOnece()
        {
            EnableTimer(false);
            this.nonEmpty = 0;
            for (int j = 0; j < this.gridDimensionY; j++) {
                for (int i = 0; i < this.gridDimensionX; i++) {
                    if (this.isReadOnly[i + j * this.gridDimensionX]) {
                        this.nonEmpty++;
                    }
                }
            }
            GetWholeSolution();

            bool result = true;
            bool unentered = false;
            bool unique = IsAllSolved(this.solutionData);

            for (int j = 0; j < this.gridDimensionY; j++) {
                for (int i = 0; i < this.gridDimensionX; i++) {
                    if (!this.currentData[i, j].Equals(this.solutionData[i, j])) {
                        if (!this.solutionData[i, j].Equals(string.Empty)) {
                            result = false;
                        } else {
                            unentered = true;
                        }
                    }
                }
            }
            this.Invoke(this.followSolveAllDelegate, new object[] { result, unentered, unique });
        }
        #endregion
    }
}
