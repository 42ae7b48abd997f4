/*
 * Generates, checks and edits number-placement puzzles on a grid of text boxes backed by the
 * string arrays currentData and solutionData. PlaceNumberOnTable runs away from the UI thread. It
 * takes a pattern of given cells, fills a complete grid with FillNumberTable and blanks every
 * other cell. It then replays the deduction rules through NextSpecificCellValue until every blank
 * is recovered, or else discards the attempt and retries. Results return through Invoke to
 * FollowPlaceNumberOnTable, which configures the boxes, clears undo history and starts the timer.
 * The methods pass state through shared fields such as currentIndex, placeMode and cvMode, and
 * through per-cell arrays indexed ix + iy * gridDimensionX.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WhichSide
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Finishes a solve-all request. When doit is false it only re-enables the controls.
        /// Otherwise it writes values into editable boxes in highlightColor, and the source depends
        /// on IsAllSolved. If the grid is already solved, each editable box that is still empty
        /// takes its currentData value, and that currentData cell is then cleared. If not, each
        /// editable box whose text differs from solutionData gets the solution value. isempty
        /// copies currentData back into solutionData, and specific and dualHit control the final
        /// message.
        /// </summary>
        private void FollowSolveAll(bool specific, bool isempty, bool doit)
        {
            cvMode = 0;
            if (doit)
            {
                // allSolved is read once, before any box is written, so the writes made in the
                // loop cannot switch branches partway through.
                bool allSolved = IsAllSolved(currentData);

                for (int iy = 0; iy < gridDimensionY; iy++)
                {
                    for (int ix = 0; ix < gridDimensionX; ix++)
                    {
                        // currentIndex is overwritten for every cell and is left on the last cell
                        // of the grid when the loop finishes.
                        currentIndex = (ix + (iy * gridDimensionX));

                        // Cells flagged in isReadOnly are the givens and are never overwritten by
                        // this routine.
                        if (!isReadOnly[currentIndex])
                        {
                            string inputValue = string.Empty;

                            if (allSolved)
                            {
                                // In the solved case only boxes that are still empty are filled,
                                // and the currentData cell is emptied as its value moves into the
                                // box.
                                if (!currentData[ix, iy].Equals(string.Empty)
                                    && textBox[currentIndex].Text.Equals(string.Empty))
                                {
                                    inputValue = currentData[ix, iy];
                                    currentData[ix, iy] = string.Empty;
                                }
                            }
                            else if (doit && !solutionData[ix, iy].Equals(textBox[currentIndex].Text))
                            {
                                // Any mismatch gets the solution value, whether the box is empty
                                // or holds a wrong entry.
                                inputValue = solutionData[ix, iy];
                            }

                            if (!inputValue.Equals(string.Empty))
                            {
                                // foreColor code 2 records that this routine filled the cell;
                                // button_Click records typed entries with codes 1 and 0 instead.
                                foreColor[currentIndex] = 2;
                                textBox[currentIndex].ForeColor = highlightColor;
                                textBox[currentIndex].Text = inputValue;
                            }
                        }
                    }
                }

                // With isempty set, solutionData takes whatever currentData now holds for editable
                // cells. In the solved branch that is an empty string for every cell whose value
                // was just moved into a box.
                if (isempty)
                {
                    for (int iy = 0; iy < gridDimensionY; iy++)
                    {
                        for (int ix = 0; ix < gridDimensionX; ix++)
                        {
                            if (!isReadOnly[ix + (iy * gridDimensionX)])
                            {
                                solutionData[ix, iy] = currentData[ix, iy];
                            }
                        }
                    }
                }

                SetStatusLabel(1, string.Empty);

                string message = string.Empty;

                // A message appears only when the grid was already solved before this call. "正解!!"
                // is added if isSolved is set. The no-unique-solution text is added when specific
                // is false or dualHit is set. Either part can appear alone, and an empty message
                // shows no box at all.
                if (allSolved)
                {
                    if (isSolved)
                    {
                        message = "正解!!\n";
                    }

                    if (!specific || dualHit)
                    {
                        message += "唯一解はありません";
                    }
                }

                if (!message.Equals(string.Empty))
                {
                    CustomMessageBox.Show(this, message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }

            // These controls are re-enabled whether or not doit was set.
            toolStripComboBox1.Enabled = true;
            groupBox1.Enabled = true;
            radioButton1.Enabled = true;
            radioButton2.Enabled = true;

            // checkBox1 is enabled only when both orgDimension and gridDimensionY are 9.
            if (orgDimension == 9 && gridDimensionY == orgDimension)
            {
                checkBox1.Enabled = true;
            }

            ButtonEnable();

            // placeMode 3 is also the value that button6_Click and FollowPlaceNumberOnTable leave
            // behind. In that mode button_Click marks typed entries with foreColor 1.
            placeMode = 3;

            // Focus goes to button 6, the clear button handled by button6_Click, when it is
            // enabled, and to button 0 otherwise.
            if (button[6].Enabled)
            {
                button[6].Focus();
            }
            else 
            {
                button[0].Focus();
            }
        }

        /// <summary>
        /// Clears every entry typed into an editable box and wipes the undo/redo history; given
        /// cells are left untouched. The early return covers any call made while button 6 is
        /// disabled.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            if (!button[6].Enabled)
            {
                return;
            }

            // placeMode holds 5 for the duration of the clear and is set back to 3 once the loop
            // ends.
            if (placeMode != 5)
            {
                placeMode = 5;
            }

            // The selected box is deselected before the loop below moves currentIndex away from
            // it.
            if (currentIndex >= 0)
            {
                SelectTextBox(currentIndex, false);
            }

            // The history reset matches the one in FollowPlaceNumberOnTable: cvData emptied, undo
            // and redo counts zeroed, and cvCount set to -1.
            cvMode = 0;
            cvData.Clear();
            undoCount = redoCount = 0;
            cvCount = -1;
            // Cells are walked from last to first, so currentIndex finishes at 0. Boxes that are
            // already empty are not assigned at all.
            for (int iy = gridDimensionY - 1; iy >= 0; iy--)
            {
                for (int ix = gridDimensionX - 1; ix >= 0; ix--)
                {
                    currentIndex = (ix + (iy * gridDimensionX));

                    if (!isReadOnly[currentIndex])
                    {
                        if (!textBox[currentIndex].Text.Equals(string.Empty))
                        {
                            textBox[currentIndex].Text = string.Empty;
                        }
                    }
                }
            }

            placeMode = 3;
            ButtonEnable();
            button[3].Focus();
            SetStatusLabel(1, string.Empty);

            // Status slot 2 is cleared only while timer1 is stopped; a running timer leaves it as
            // it is.
            if (!timer1.Enabled)
            {
                SetStatusLabel(2, string.Empty);
            }
        }

        /// <summary>
        /// Handles the digit buttons: it writes the pressed button's digit into the selected box,
        /// or clears the box. Nothing happens when no cell is selected, because currentIndex is
        /// then negative, for example the -1 set by FollowPlaceNumberOnTable.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            if (currentIndex < 0)
            {
                return;
            }

            // changeDimension stays false while the box text is rewritten and is set true again
            // after focus returns to the box.
            changeDimension = false;

            // buttonId becomes the sender's position in the button collection. If the sender is
            // not in the collection, it ends at the collection's count.
            int buttonId = 0;

            foreach (Button btn in button)
            {
                if (btn.Equals(sender))
                {
                    break;
                }

                buttonId++;
            }

            // Digit buttons start at position 7. Position 7 gives 0, which clears the cell, and
            // position 10 gives 3, which writes "3".
            buttonId -= 7;

            // A read-only box is not changed; it only gets focus back.
            if (!textBox[currentIndex].ReadOnly)
            {
                cvMode = 0;
                // In placeMode 0 the typed value becomes a given, with isReadOnly set true. In
                // every other mode the cell is marked editable.
                isReadOnly[currentIndex] = placeMode == 0;
                string inputString = buttonId == 0 ? string.Empty : string.Format("{0}", buttonId);
                // Entries made in placeMode 3 get foreColor 1, and entries made in any other mode
                // get 0.
                foreColor[currentIndex] = (placeMode == 3) ? 1 : 0;
                // Emptying the box first makes the assignment below a real text change, even when
                // the same digit is pressed twice in a row.
                if (!textBox[currentIndex].Text.Equals(string.Empty))
                {
                    textBox[currentIndex].Text = string.Empty;
                }
                textBox[currentIndex].Text = inputString;
                // Places the caret after the single character just written.
                textBox[currentIndex].SelectionStart = 1;
            }

            textBox[currentIndex].Focus();
            changeDimension = true;
        }

        /// <summary>
        /// Worker-thread body that builds a puzzle whose blanks can all be recovered by the
        /// deduction rules. Each attempt fills a complete grid, keeps only the given cells and
        /// applies rules 0 to 7 to deduce blanks one at a time. An attempt succeeds only when every
        /// blank has been deduced; otherwise the grid is wiped and the attempt repeats. quitProcess
        /// is polled so the work can stop early, and all UI updates go through Invoke.
        /// </summary>
        private void PlaceNumberOnTable(object list0)
        {
            // The object parameter must hold a List<Point> of given cells; any other type makes
            // this cast throw.
            List<Point> list = (List<Point>)list0;

            // rand is created here, and GetInitialPattern and FillNumberTable draw from it, so
            // this line must run before either of them.
            rand = new Random();
            int totalDataNum = 0;
            bool placeOK = false;

            do
            {
                // A cancellation request is checked at the start of each attempt and again inside
                // the rule loop.
                if (quitProcess)
                {
                    break;
                }

                // arrowMode is false while the grid is being filled and the arrow data rebuilt,
                // and true during the deduction passes.
                arrowMode = false;

                // In placeMode 0 a new random pattern replaces list on every attempt. In other
                // modes the same list is reused and only the filled numbers change.
                if (placeMode == 0)
                {
                    list = GetInitialPattern();
                }

                // FillNumberTable leaves a complete grid in currentData, and SetArrowIndex then
                // rebuilds arrowIndex from it; the deduction rules read that arrowIndex.
                FillNumberTable();
                SetArrowIndex();

                for (int iy = 0; iy < gridDimensionY; iy++)
                {
                    for (int ix = 0; ix < gridDimensionX; ix++)
                    {
                        // Only the cells in list keep their values; every other cell is blanked
                        // and becomes a target for deduction.
                        if (!list.Contains(new Point(ix, iy)))
                        {
                            currentData[ix, iy] = string.Empty;
                        }
                    }
                }

                arrowMode = true;
                // currentIndex 0 makes the first rule scan start at the top-left cell.
                currentIndex = 0;
                totalDataNum = 0;

                string inputValue = string.Empty;

                // Each pass tries the rules in order 0 to 7 and stops at the first one that yields
                // a value, so lower-numbered rules take priority. Passes repeat until a whole pass
                // yields nothing or cancellation is requested.
                do
                {
                    for (int flags = 0; flags < 8; flags++)
                    {
                        if (quitProcess)
                        {
                            break;
                        }
                        // A single-row grid uses rule 4 only.
                        if (gridDimensionY == 1 && flags != 4)
                        {
                            continue;
                        }
                        inputValue = NextSpecificCellValue(flags);
                        if (!inputValue.Equals(string.Empty))
                        {
                            // The rule has already moved currentIndex to the deduced cell, so the
                            // value is written there after converting the flat index back to x and
                            // y.
                            currentData[currentIndex % gridDimensionX, currentIndex / gridDimensionX] = inputValue;
                            totalDataNum++;
                            break;
                        }
                    }
                }
                while (!inputValue.Equals(string.Empty) && !quitProcess);

                // Success requires one deduction for every blank cell. For example, a 9x9 grid
                // with 24 givens needs 57 deductions.
                if (totalDataNum >= (gridDimensionX * gridDimensionY) - list.Count)
                {
                    placeOK = true;
                    break;
                }

                // A failed attempt wipes currentData and rebuilds arrowIndex as one fresh
                // four-entry array per cell, in row-major order, before the next try.
                arrowIndex.Clear();

                for (int iy = 0; iy < gridDimensionY; iy++)
                {
                    for (int ix = 0; ix < gridDimensionX; ix++)
                    {
                        currentData[ix, iy] = string.Empty;
                        arrowIndex.Add(new int[4]);
                    }
                }

                // The number of cells the failed attempt managed to deduce is shown in status slot
                // 1 on the UI thread.
                Invoke(setStatusLabelDelegate, new object[] { 1, string.Format("空白セル数：{0}", totalDataNum) });
            }
            while (!placeOK);

            // On cancellation the follow-up runs with flags 1 and no list, which restores the
            // editor state.
            if (quitProcess)
            {
                Invoke(followPlaceNumberDelegate, new object[] { 1, null, 0 });
                return;
            }

            if (placeOK)
            {
                // The fully deduced grid is saved as the solution before the follow-up blanks the
                // non-given cells. Array.Copy treats both 2-D arrays as flat, so their sizes must
                // match.
                Array.Copy(currentData, solutionData, currentData.Length);
                Invoke(followPlaceNumberDelegate, new object[] { 0, list, (gridDimensionX * gridDimensionY) - list.Count });
            }
        }

        /// <summary>
        /// Runs on the UI thread after generation ends. flags 0 means success: givens become
        /// read-only shaded black boxes, other cells become editable and empty in currentData, and
        /// history and timer are reset with the timer then started. Any other flags value means
        /// cancellation, and the table is reset according to placeMode.
        /// </summary>
        private void FollowPlaceNumberOnTable(int flags, List<Point> list, int emptycell)
        {
            if (currentThread != null && currentThread.IsAlive)
            {
                currentThread.Abort();
            }

            if (flags == 0)
            {
                int index = 0;

                for (int iy = 0; iy < gridDimensionY; iy++)
                {
                    for (int ix = 0; ix < gridDimensionX; ix++)
                    {
                        index = ix + (iy * gridDimensionX);

                        // backColor 1 marks a given cell. GetInitialPattern reads it back when
                        // placeMode is not 0, and the cancel branch uses it to restore isReadOnly.
                        if (list.Contains(new Point(ix, iy)))
                        {
                            textBox[index].ReadOnly = true;
                            isReadOnly[index] = true;
                            foreColor[index] = 0;
                            backColor[index] = 1;
                            textBox[index].BackColor = ptrnBackColor;
                            textBox[index].ForeColor = colorBlack;
                            textBox[index].Text = currentData[ix, iy];
                        }
                        else
                        {
                            textBox[index].ReadOnly = false;
                            isReadOnly[index] = false;
                            foreColor[index] = 1;
                            backColor[index] = 0;
                            // After this loop currentData holds only the givens, while the answers
                            // stay in solutionData for FollowSolveAll to compare against.
                            currentData[ix, iy] = string.Empty;
                        }
                    }
                }

                // Arrows are drawn only after every box has its final text and colours.
                GotoDrawArrow();

                // The hint level is set only when generation started in placeMode 2.
                if (placeMode == 2)
                {
                    SetHintLevel();
                }

                // timeCount is zeroed here, before EnableTimer(true) below starts the timer.
                timeCount = 0;
                placeMode = 3;
                saveData = false;
                // currentIndex -1 means no cell is selected, so button_Click does nothing until
                // the player picks a cell.
                currentIndex = -1;
                cvMode = undoCount = redoCount = 0;
                cvData.Clear();
                cvCount = -1;
                // list is the same object PlaceNumberOnTable passed in, and it is emptied here
                // once the boxes are set.
                list.Clear();
                toolStripComboBox1.Enabled = true;
                groupBox1.Enabled = true;
                radioButton1.Enabled = true;
                radioButton2.Enabled = true;

                // Unlike FollowSolveAll, this check requires a square grid, in addition to
                // orgDimension being 9.
                if (orgDimension == 9 && gridDimensionY == gridDimensionX)
                {
                    checkBox1.Enabled = true;
                }

                ButtonEnable();
                EnableTimer(true);
                SetStatusLabel(2, string.Empty);
                SetStatusLabel(1, string.Format("空白セル数：{0}", emptycell));
            }
            else
            {
                // Cancellation from placeMode 0 drops the random pattern, sets placeMode to -1 and
                // resets the table with mode 0.
                if (placeMode == 0)
                {
                    placeMode = -1;
                    ResetNumberTable(0);
                }
                else if (placeMode == 2)
                {
                    // Cancellation from placeMode 2 makes every box writable again, and restores
                    // isReadOnly from backColor so shaded pattern cells stay fixed.
                    for (int i = 0; i < isReadOnly.Length; i++)
                    {
                        textBox[i].ReadOnly = false;

                        if (backColor[i] == 0)
                        {
                            isReadOnly[i] = false;
                        }
                        else
                        {
                            isReadOnly[i] = true;
                        }
                    }

                    ResetNumberTable(2);
                }
            }

            // The cursor returns to the arrow on both the success and the cancel paths.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Returns the given-cell pattern as grid points. In placeMode 0 it draws a random pattern
        /// that is symmetric under a 180-degree turn and whose size lies between lowLevel and
        /// highLevel. It first clears isReadOnly, then sets it for exactly the chosen cells. In any
        /// other mode it collects the cells with backColor 1 and leaves isReadOnly unchanged. rand
        /// must already exist.
        /// </summary>
        private List<Point> GetInitialPattern()
        {
            List<Point> list = new List<Point>();

            if (placeMode == 0)
            {
                // 初期配置をランダムに抽出
                for (int i = 0; i < isReadOnly.Length; i++)
                {
                    isReadOnly[i] = false;
                }

                // pList holds flat indices. The whole draw restarts from scratch until its size is
                // in range, so lowLevel must not exceed highLevel or the loop cannot finish.
                List<int> pList = new List<int>();

                do
                {
                    pList.Clear();

                    for (int iy = 0; iy < gridDimensionY; iy++)
                    {
                        // Only the left part of the grid is scanned, with one extra column for
                        // rows up to the middle row. On a 9x9 grid, rows 0 to 4 use columns 0 to 4
                        // and rows 5 to 8 use columns 0 to 3. The rotated partners then cover the
                        // rest of the grid.
                        int xMax = iy <= gridDimensionY / 2 ? gridDimensionX / 2 + 1 : gridDimensionX / 2;

                        for (int ix = 0; ix < xMax; ix++)
                        {
                            int i = ix + (iy * gridDimensionX);

                            if (pList.Contains(i))
                            {
                                continue;
                            }

                            // On square grids a cell is skipped if its left or right neighbour is
                            // already chosen. The modulo tests stop the first and last columns
                            // from looking into the neighbouring row.
                            if (gridDimensionY == gridDimensionX 
                                && !(((i % gridDimensionX == 0) || !pList.Contains(i - 1)) 
                                && ((i % gridDimensionX == gridDimensionX - 1) || !pList.Contains(i + 1))))
                            {
                                continue;
                            }

                            // On every grid shape, a cell directly above or below a chosen cell is
                            // skipped. Indices outside the grid are simply not found in pList.
                            if (pList.Contains(i - gridDimensionX) || pList.Contains(i + gridDimensionX))
                            {
                                continue;
                            }

                            // Each cell is chosen with a chance of 1 in blockLength for columns
                            // left of blockLength, and 1 in blockLength+1 from that column on. If
                            // blockLength were 3, columns 0 to 2 would have a 1/3 chance and the
                            // others 1/4.
                            if (rand.Next((ix < blockLength) ? blockLength : blockLength + 1) == 0)
                            {
                                pList.Add(i);

                                // Adds the cell rotated 180 degrees. On a 9x9 grid, i=10 at (1,1)
                                // maps to 81-10-1=70 at (7,7). The centre, i=40, maps to itself,
                                // and the Contains check keeps it from being added twice. The
                                // partner is added without the neighbour tests.
                                i = (gridDimensionX * gridDimensionY) - i - 1;

                                if (!pList.Contains(i))
                                {
                                    pList.Add(i);
                                }
                            }
                        }
                    }
                }
                while (pList.Count > highLevel || pList.Count < lowLevel);

                // Sorting makes the returned list row-major.
                pList.Sort();

                for (int i = 0; i < pList.Count; i++)
                {
                    // Each flat index becomes a point with x = index % gridDimensionX and y =
                    // index / gridDimensionX, and that cell is marked as a given.
                    if (!list.Contains(new Point(pList[i] % gridDimensionX, pList[i] / gridDimensionX)))
                    {
                        list.Add(new Point(pList[i] % gridDimensionX, pList[i] / gridDimensionX));
                        isReadOnly[pList[i]] = true;
                    }
                }

                pList.Clear();
            }
            else
            {
                for (int iy = 0; iy < gridDimensionY; iy++)
                {
                    for (int ix = 0; ix < gridDimensionX; ix++)
                    {
                        // Outside placeMode 0, the pattern is the set of shaded cells.
                        if (backColor[ix + (iy * gridDimensionX)] == 1)
                        {
                            list.Add(new Point(ix, iy));
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Fills currentData with a complete grid chosen at random. Cells are visited row-major,
        /// and each empty cell gets a random pick from GetValueToUse(ix, iy). If any cell has no
        /// candidate, the whole attempt restarts. In placeMode 0 and 2 every attempt starts blank;
        /// in other modes the values already in currentData are kept, restored before each attempt,
        /// and arrowIndex is rebuilt.
        /// </summary>
        private void FillNumberTable()
        {
            string[,] saveData0 = new string[gridDimensionX, gridDimensionY];
            int num = gridDimensionX * gridDimensionY;
            List<string> sList = new List<string>();

            // Snapshots the preset values once, so that every retry can restore them.
            if (placeMode != 0 && placeMode != 2)
            {
                Array.Copy(currentData, saveData0, gridDimensionX * gridDimensionY);
            }

            do
            {
                bool loopAgain = true;
                // num counts visited cells, preset ones included. It reaches 0 only after a full
                // pass with no dead end; a 9x9 grid needs 81 decrements.
                num = gridDimensionX * gridDimensionY;

                if (placeMode == 0 || placeMode == 2)
                {
                    for (int iy = 0; iy < gridDimensionY; iy++)
                    {
                        for (int ix = 0; ix < gridDimensionX; ix++)
                        {
                            currentData[ix, iy] = string.Empty;
                        }
                    }
                }
                else
                {
                    currentData.Initialize();
                    Array.Copy(saveData0, currentData, gridDimensionX * gridDimensionY);
                    SetArrowIndex();
                }

                for (int iy = 0; iy < gridDimensionY; iy++)
                {
                    for (int ix = 0; ix < gridDimensionX; ix++)
                    {
                        if (currentData[ix, iy].Equals(string.Empty))
                        {
                            sList.Clear();
                            // GetValueToUse supplies the values that may legally go at (ix, iy),
                            // given what is already placed.
                            sList = GetValueToUse(ix, iy);

                            if (sList.Count > 0)
                            {
                                currentData[ix, iy] = sList[rand.Next(sList.Count)];
                            }
                            else
                            {
                                // A dead end breaks out of both loops while num is still above 0,
                                // so the do-while starts another attempt.
                                loopAgain = false;
                                break;
                            }
                        }

                        num--;
                    }

                    if (!loopAgain)
                    {
                        break;
                    }
                }
            }
            while (num > 0);

            sList.Clear();
        }

        /// <summary>
        /// Runs deduction rule number flags, from 0 to 7. On success the rule has moved
        /// currentIndex to the deduced cell and returned its value, which is then checked with
        /// ConfirmArrowStatus and dropped if the check fails. Any flags outside 0 to 7 gives an
        /// empty result. currentIndex stays moved even when the value is dropped, so the next
        /// rule's scan starts from that cell.
        /// </summary>
        private string NextSpecificCellValue(int flags)
        {
            string returnValue = string.Empty;

            switch (flags)
            {
                case 0:
                    returnValue = SpecificCellValue0();
                    break;
                case 1:
                    returnValue = SpecificCellValue1();
                    break;
                case 2:
                    returnValue = SpecificCellValue2();
                    break;
                case 3:
                    returnValue = SpecificCellValue3();
                    break;
                case 4:
                    returnValue = SpecificCellValue4();
                    break;
                case 5:
                    returnValue = SpecificCellValue5();
                    break;
                case 6:
                    returnValue = SpecificCellValue6();
                    break;
                case 7:
                    returnValue = SpecificCellValue7();
                    break;
            }

            if (!returnValue.Equals(string.Empty))
            {
                int x = currentIndex % gridDimensionX;
                int y = currentIndex / gridDimensionX;

                // x and y are passed by reference, but their values after the call are not used.
                if (!ConfirmArrowStatus(ref x, ref y, currentData))
                {
                    returnValue = string.Empty;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Rule 0 makes deductions around cells holding an extreme value, "1" or gridDimensionX,
        /// that sit one or two cells from a grid edge. It scans every cell once, starting at
        /// currentIndex and wrapping, and returns at the first match with currentIndex moved to the
        /// target cell. arrowIndex entries 0, 1, 2 and 3 are checked for the side facing the left,
        /// right, top and bottom edge respectively.
        /// </summary>
        private string SpecificCellValue0()
        {
            string strVal_X = gridDimensionX.ToString();
            string strVal_X_1 = (gridDimensionX - 1).ToString();
            string strVal_X_2 = (gridDimensionX - 2).ToString();
            string returnValue = string.Empty;
            // Starting one before currentIndex makes currentIndex the first cell examined. The
            // index wraps to 0 past the last cell, and also when currentIndex is -1.
            int ii = currentIndex - 1;
            int iix, iiy;
            List<int> iList = new List<int>();

            for (int i = 0; i < gridDimensionX * gridDimensionY; i++)
            {
                ii++;

                if (ii == gridDimensionX * gridDimensionY || ii < 0)
                {
                    ii = 0;
                }

                iix = ii % gridDimensionX;
                iiy = ii / gridDimensionX;

                // Only cells holding "1" or gridDimensionX are considered, and gridDimensionX is
                // used as the top value in vertical checks too.
                if (currentData[iix, iiy].Equals(strVal_X) || currentData[iix, iiy].Equals("1"))
                {
                    // 0,2 && 1,2の処理
                    if ((iix == 1 && arrowIndex[ii][0] == 1 && currentData[0, iiy].Equals(string.Empty))
                        || (iix == gridDimensionX - 2 && arrowIndex[ii][1] == 1 && currentData[iix + 1, iiy].Equals(string.Empty)))
                    {
                        // A cell one step from the edge, with its edge-facing arrow entry at 1 and
                        // the edge cell empty, gives the edge cell the next value inward. "1"
                        // gives "2", and gridDimensionX gives one less. On a 9-wide grid, a "9" at
                        // column 1 with entry 0 set and column 0 empty puts "8" in column 0.
                        returnValue = currentData[iix, iiy].Equals("1") ? "2" : strVal_X_1;
                        currentIndex = (iix == 1) ? ii - 1 : ii + 1;
                        // This break leaves the whole scan loop, not just the if, and every break
                        // below does the same, so the first match ends the search.
                        break;
                    }
                    else if ((iiy == 1 && arrowIndex[ii][2] == 1 && currentData[iix, 0].Equals(string.Empty))
                        || (iiy == gridDimensionY - 2 && arrowIndex[ii][3] == 1 && currentData[iix, iiy + 1].Equals(string.Empty)))
                    {
                        returnValue = currentData[iix, iiy].Equals("1") ? "2" : strVal_X_1;
                        // The vertical case moves by whole rows: the target is gridDimensionX
                        // cells above or below.
                        currentIndex = (iiy == 1) ? ii - gridDimensionX : ii + gridDimensionX;
                        break;
                    }

                    // 左右2マス間
                    if ((iix == 2 && arrowIndex[ii][0] == 1)
                        || (iix == gridDimensionX - 3 && arrowIndex[ii][1] == 1))
                    {
                        // A "1" two cells from the edge has two cells between it and the edge, and
                        // the rule fills them with "2" and "3". If one already holds "2" and the
                        // nearer cell has both horizontal entries non-zero, the other gets "3". If
                        // one holds "3", the other gets "2". For example, a "1" at column 2 with
                        // column 1 "3" and column 0 empty puts "2" in column 0.
                        if (currentData[iix, iiy].Equals("1"))
                        {
                            if (iix == 2 && arrowIndex[ii][0] == 1)
                            {
                                if (currentData[iix - 1, iiy].Equals("2") && arrowIndex[ii - 1][0] * arrowIndex[ii - 1][1] != 0 && currentData[iix - 2, iiy].Equals(string.Empty))
                                {
                                    returnValue = "3";
                                    currentIndex = ii - 2;
                                    break;
                                }
                                else if (currentData[iix - 2, iiy].Equals("2") && arrowIndex[ii - 1][0] * arrowIndex[ii - 1][1] != 0 && currentData[iix - 1, iiy].Equals(string.Empty))
                                {
                                    returnValue = "3";
                                    currentIndex = ii - 1;
                                    break;
                                }
                                else if (currentData[iix - 1, iiy].Equals("3") && currentData[iix - 2, iiy].Equals(string.Empty))
                                {
                                    returnValue = "2";
                                    currentIndex = ii - 2;
                                    break;
                                }
                                else if (currentData[iix - 2, iiy].Equals("3") && currentData[iix - 1, iiy].Equals(string.Empty))
                                {
                                    returnValue = "2";
                                    currentIndex = ii - 1;
                                    break;
                                }
                            }

                            // The same four checks mirrored toward the right edge, using the cells
                            // one and two to the right.
                            if (iix == gridDimensionX - 3 && arrowIndex[ii][1] == 1)
                            {
                                if (currentData[iix + 1, iiy].Equals("2") && arrowIndex[ii + 1][0] * arrowIndex[ii + 1][1] != 0 && currentData[iix + 2, iiy].Equals(string.Empty))
                                {
                                    returnValue = "3";
                                    currentIndex = ii + 2;
                                    break;
                                }
                                else if (currentData[iix + 2, iiy].Equals("2") && arrowIndex[ii + 1][0] * arrowIndex[ii + 1][1] != 0 && currentData[iix + 1, iiy].Equals(string.Empty))
                                {
                                    returnValue = "3";
                                    currentIndex = ii + 1;
                                    break;
                                }
                                else if (currentData[iix + 1, iiy].Equals("3") && currentData[iix + 2, iiy].Equals(string.Empty))
                                {
                                    returnValue = "2";
                                    currentIndex = ii + 2;
                                    break;
                                }
                                else if (currentData[iix + 2, iiy].Equals("3") && currentData[iix + 1, iiy].Equals(string.Empty))
                                {
                                    returnValue = "2";
                                    currentIndex = ii + 1;
                                    break;
                                }
                            }
                        }

                        // The same pattern for a gridDimensionX cell, with one and two less in
                        // place of "2" and "3". On a 9-wide grid, a "9" at column 2 with column 1
                        // "7" and column 0 empty puts "8" in column 0.
                        if (currentData[iix, iiy].Equals(strVal_X))
                        {
                            if (iix == 2 && arrowIndex[ii][0] == 1)
                            {
                                if (currentData[iix - 1, iiy].Equals(strVal_X_1) && arrowIndex[ii - 1][0] * arrowIndex[ii - 1][1] != 0 && currentData[iix - 2, iiy].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_2;
                                    currentIndex = ii - 2;
                                    break;
                                }
                                else if (currentData[iix - 2, iiy].Equals(strVal_X_1) && arrowIndex[ii - 1][0] * arrowIndex[ii - 1][1] != 0 && currentData[iix - 1, iiy].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_2;
                                    currentIndex = ii - 1;
                                    break;
                                }
                                else if (currentData[iix - 1, iiy].Equals(strVal_X_2) && currentData[iix - 2, iiy].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_1;
                                    currentIndex = ii - 2;
                                    break;
                                }
                                else if (currentData[iix - 2, iiy].Equals(strVal_X_2) && currentData[iix - 1, iiy].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_1;
                                    currentIndex = ii - 1;
                                    break;
                                }
                            }

                            if (iix == gridDimensionX - 3 && arrowIndex[ii][1] == 1)
                            {
                                if (currentData[iix + 1, iiy].Equals(strVal_X_1) && arrowIndex[ii + 1][0] * arrowIndex[ii + 1][1] != 0 && currentData[iix + 2, iiy].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_2;
                                    currentIndex = ii + 2;
                                    break;
                                }
                                else if (currentData[iix + 2, iiy].Equals(strVal_X_1) && arrowIndex[ii + 1][0] * arrowIndex[ii + 1][1] != 0 && currentData[iix + 1, iiy].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_2;
                                    currentIndex = ii + 1;
                                    break;
                                }
                                else if (currentData[iix + 1, iiy].Equals(strVal_X_2) && currentData[iix + 2, iiy].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_1;
                                    currentIndex = ii + 2;
                                    break;
                                }
                                else if (currentData[iix + 2, iiy].Equals(strVal_X_2) && currentData[iix + 1, iiy].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_1;
                                    currentIndex = ii + 1;
                                    break;
                                }
                            }
                        }
                    }

                    // 上下2マス間
                    if ((iiy == 2 && arrowIndex[ii][2] == 1)
                        || (iiy == gridDimensionY - 3 && arrowIndex[ii][3] == 1))
                    {
                        // The vertical version for rows 2 and gridDimensionY-3, using entries 2
                        // and 3, with every step moving gridDimensionX cells.
                        if (currentData[iix, iiy].Equals("1"))
                        {
                            if (iiy == 2 && arrowIndex[ii][2] == 1)
                            {
                                if (currentData[iix, iiy - 1].Equals("2") && arrowIndex[ii - gridDimensionX][2] * arrowIndex[ii - gridDimensionX][3] != 0 && currentData[iix, iiy - 2].Equals(string.Empty))
                                {
                                    returnValue = "3";
                                    currentIndex = ii - 2 * gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy - 2].Equals("2") && arrowIndex[ii - gridDimensionX][2] * arrowIndex[ii - gridDimensionX][3] != 0 && currentData[iix, iiy - 1].Equals(string.Empty))
                                {
                                    returnValue = "3";
                                    currentIndex = ii - gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy - 1].Equals("3") && currentData[iix, iiy - 2].Equals(string.Empty))
                                {
                                    returnValue = "2";
                                    currentIndex = ii - 2 * gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy - 2].Equals("3") && currentData[iix, iiy - 1].Equals(string.Empty))
                                {
                                    returnValue = "2";
                                    currentIndex = ii - gridDimensionX;
                                    break;
                                }
                            }

                            if (iiy == gridDimensionY - 3 && arrowIndex[ii][3] == 1)
                            {
                                if (currentData[iix, iiy + 1].Equals("2") && arrowIndex[ii + gridDimensionX][2] * arrowIndex[ii + gridDimensionX][3] != 0 && currentData[iix, iiy + 2].Equals(string.Empty))
                                {
                                    returnValue = "3";
                                    currentIndex = ii + 2 * gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy + 2].Equals("2") && arrowIndex[ii + gridDimensionX][2] * arrowIndex[ii + gridDimensionX][3] != 0 && currentData[iix, iiy + 1].Equals(string.Empty))
                                {
                                    returnValue = "3";
                                    currentIndex = ii + gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy + 1].Equals("3") && currentData[iix, iiy + 2].Equals(string.Empty))
                                {
                                    returnValue = "2";
                                    currentIndex = ii + 2 * gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy + 2].Equals("3") && currentData[iix, iiy + 1].Equals(string.Empty))
                                {
                                    returnValue = "2";
                                    currentIndex = ii + gridDimensionX;
                                    break;
                                }
                            }
                        }

                        // The vertical version of the gridDimensionX case, using one and two less
                        // than gridDimensionX as before.
                        if (currentData[iix, iiy].Equals(strVal_X))
                        {
                            if (iiy == 2 && arrowIndex[ii][2] == 1)
                            {
                                if (currentData[iix, iiy - 1].Equals(strVal_X_1) && arrowIndex[ii - gridDimensionX][2] * arrowIndex[ii - gridDimensionX][3] != 0 && currentData[iix, iiy - 2].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_2;
                                    currentIndex = ii - 2 * gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy - 2].Equals(strVal_X_1) && arrowIndex[ii - gridDimensionX][2] * arrowIndex[ii - gridDimensionX][3] != 0 && currentData[iix, iiy - 1].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_2;
                                    currentIndex = ii - gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy - 1].Equals(strVal_X_2) && currentData[iix, iiy - 2].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_1;
                                    currentIndex = ii - 2 * gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy - 2].Equals(strVal_X_2) && currentData[iix, iiy - 1].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_1;
                                    currentIndex = ii - gridDimensionX;
                                    break;
                                }
                            }

                            if (iiy == gridDimensionY - 3 && arrowIndex[ii][3] == 1)
                            {
                                if (currentData[iix, iiy + 1].Equals(strVal_X_1) && arrowIndex[ii + gridDimensionX][2] * arrowIndex[ii + gridDimensionX][3] != 0 && currentData[iix, iiy + 2].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_2;
                                    currentIndex = ii + 2 * gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy + 2].Equals(strVal_X_1) && arrowIndex[ii + gridDimensionX][2] * arrowIndex[ii + gridDimensionX][3] != 0 && currentData[iix, iiy + 1].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_2;
                                    currentIndex = ii + gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy + 1].Equals(strVal_X_2) && currentData[iix, iiy + 2].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_1;
                                    currentIndex = ii + 2 * gridDimensionX;
                                    break;
                                }
                                else if (currentData[iix, iiy + 2].Equals(strVal_X_2) && currentData[iix, iiy + 1].Equals(string.Empty))
                                {
                                    returnValue = strVal_X_1;
                                    currentIndex = ii + gridDimensionX;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The result is empty when no cell in the full scan matched, and in that case
            // currentIndex is unchanged.
            iList.Clear();

            return returnValue;
        }

        /// <summary>
        /// Rule 1 works from a cell holding "2" or gridDimensionX-1 that has at least one zero
        /// arrow entry. It looks for a line of cells where exactly one cell remains a candidate for
        /// the matching extreme value, "1" or gridDimensionX. If that single candidate is empty, it
        /// receives the value. The scan starts at currentIndex and wraps, as in rule 0, and returns
        /// at the first match with currentIndex on the target.
        /// </summary>
        private string SpecificCellValue1()
        {
            string strVal_X = gridDimensionX.ToString();
            string strVal_X_1 = (gridDimensionX - 1).ToString();
            string returnValue = string.Empty;
            int j, jx, jy;
            List<int> jList = new List<int>();
            int ii = currentIndex - 1;

            for (int i = 0; i < gridDimensionX * gridDimensionY; i++)
            {
                ii++;

                if (ii == gridDimensionX * gridDimensionY || ii < 0)
                {
                    ii = 0;
                }

                jx = ii % gridDimensionX;
                jy = ii / gridDimensionX;

                if (currentData[jx, jy].Equals(strVal_X_1) || currentData[jx, jy].Equals("2"))
                {
                    // When both entry pairs have non-zero products, all four entries are set and
                    // the cell gives nothing to this rule.
                    if (arrowIndex[ii][0] * arrowIndex[ii][1] != 0 && arrowIndex[ii][2] * arrowIndex[ii][3] != 0)
                    {
                        continue;
                    }

                    if (arrowIndex[ii][0] * arrowIndex[ii][1] == 0)
                    {
                        // A zero in entry 0 searches the rest of the row to the right, keeping
                        // cells whose entry 1 is zero and whose vertical pair has a zero. A zero
                        // in entry 1 searches to the left in the same way.
                        if (arrowIndex[ii][0] == 0)
                        {
                            jList.Clear();

                            for (int jxx = (jx + 1); jxx < gridDimensionX; jxx++)
                            {
                                j = jxx + (jy * gridDimensionX);

                                if (arrowIndex[j][1] == 0 && arrowIndex[j][2] * arrowIndex[j][3] == 0)
                                {
                                    jList.Add(j);
                                }
                            }

                            // Only a single surviving candidate that is still empty is filled: "2"
                            // leads to "1", and gridDimensionX-1 leads to gridDimensionX. On a
                            // 9-wide grid, an "8" whose search leaves one empty candidate gives
                            // that cell "9".
                            if (jList.Count == 1 && currentData[jList[0] % gridDimensionX, jList[0] / gridDimensionX].Equals(string.Empty))
                            {
                                returnValue = currentData[jx, jy].Equals("2") ? "1" : strVal_X;
                                currentIndex = jList[0];
                                break;
                            }
                        }
                        else if (arrowIndex[ii][1] == 0)
                        {
                            jList.Clear();

                            for (int jxx = 0; jxx < jx; jxx++)
                            {
                                j = jxx + (jy * gridDimensionX);

                                if (arrowIndex[j][0] == 0 && arrowIndex[j][2] * arrowIndex[j][3] == 0)
                                {
                                    jList.Add(j);
                                }
                            }

                            if (jList.Count == 1 && currentData[jList[0] % gridDimensionX, jList[0] / gridDimensionX].Equals(string.Empty))
                            {
                                returnValue = currentData[jx, jy].Equals("2") ? "1" : strVal_X;
                                currentIndex = jList[0];
                                break;
                            }
                        }

                        // j for the cell below is computed before the bounds test, but the test
                        // checks jy first, so an out-of-range j is never used as an index. When
                        // the cell below has entry 2 zero and a zero in its horizontal pair, the
                        // candidates are the other cells of that row with a zero in both pairs.
                        j = jx + ((jy + 1) * gridDimensionX);    // 下側 

                        if (jy < gridDimensionY - 1 && arrowIndex[j][2] == 0 && arrowIndex[j][0] * arrowIndex[j][1] == 0)
                        {
                            jList.Clear();

                            for (int jxx = 0; jxx < gridDimensionX; jxx++)
                            {
                                if (jxx != jx)
                                {
                                    j = jxx + ((jy + 1) * gridDimensionX);

                                    if (arrowIndex[j][0] * arrowIndex[j][1] == 0 && arrowIndex[j][2] * arrowIndex[j][3] == 0)
                                    {
                                        jList.Add(j);
                                    }
                                }
                            }

                            if (jList.Count == 1 && currentData[jList[0] % gridDimensionX, jList[0] / gridDimensionX].Equals(string.Empty))
                            {
                                returnValue = currentData[jx, jy].Equals("2") ? "1" : strVal_X;
                                currentIndex = jList[0];
                                break;
                            }
                        }

                        // The same search in the row above, which requires entry 3 of the cell
                        // above to be zero. Checking jy first keeps a negative j from being used
                        // as an index.
                        j = jx + ((jy - 1) * gridDimensionX);    // 上側 

                        if (jy > 0 && arrowIndex[j][3] == 0 && arrowIndex[j][0] * arrowIndex[j][1] == 0)
                        {
                            jList.Clear();

                            for (int jxx = 0; jxx < gridDimensionX; jxx++)
                            {
                                if (jxx != jx)
                                {
                                    j = jxx + ((jy - 1) * gridDimensionX);

                                    if (arrowIndex[j][0] * arrowIndex[j][1] == 0 && arrowIndex[j][2] * arrowIndex[j][3] == 0)
                                    {
                                        jList.Add(j);
                                    }
                                }
                            }

                            if (jList.Count == 1 && currentData[jList[0] % gridDimensionX, jList[0] / gridDimensionX].Equals(string.Empty))
                            {
                                returnValue = currentData[jx, jy].Equals("2") ? "1" : strVal_X;
                                currentIndex = jList[0];
                                break;
                            }
                        }
                    }

                    // The vertical counterpart: a zero in entry 2 searches down the column,
                    // keeping cells with entry 3 zero. A zero in entry 3 searches up, keeping
                    // cells with entry 2 zero.
                    if (arrowIndex[ii][2] * arrowIndex[ii][3] == 0)
                    {
                        if (arrowIndex[ii][2] == 0)
                        {
                            jList.Clear();

                            for (int jyy = (jy + 1); jyy < gridDimensionY; jyy++)
                            {
                                j = jx + (jyy * gridDimensionX);

                                if (arrowIndex[j][0] * arrowIndex[j][1] == 0 && arrowIndex[j][3] == 0)
                                {
                                    jList.Add(j);
                                }
                            }

                            if (jList.Count == 1 && currentData[jList[0] % gridDimensionX, jList[0] / gridDimensionX].Equals(string.Empty))
                            {
                                returnValue = currentData[jx, jy].Equals("2") ? "1" : strVal_X;
                                currentIndex = jList[0];
                                break;
                            }
                        }
                        else if (arrowIndex[ii][3] == 0)
                        {
                            jList.Clear();

                            for (int jyy = 0; jyy < jy; jyy++)
                            {
                                j = jx + (jyy * gridDimensionX);

                                if (arrowIndex[j][0] * arrowIndex[j][1] == 0 && arrowIndex[j][2] == 0)
                                {
                                    jList.Add(j);
                                }
                            }

                            if (jList.Count == 1 && currentData[jList[0] % gridDimensionX, jList[0] / gridDimensionX].Equals(string.Empty))
                            {
                                returnValue = currentData[jx, jy].Equals("2") ? "1" : strVal_X;
                                currentIndex = jList[0];
                                break;
                            }
                        }

                        // For the column to the right, the right neighbour must have entry 0 zero.
                        // The candidates are the other cells of that column with a zero in both
                        // pairs.
                        j = jx + 1 + (jy * gridDimensionX);    // 右側

                        if (jx < gridDimensionX - 1 && arrowIndex[j][0] == 0 && arrowIndex[j][2] * arrowIndex[j][3] == 0)
                        {
                            jList.Clear();

                            for (int jyy = 0; jyy < gridDimensionY; jyy++)
                            {
                                if (jyy != jy)
                                {
                                    j = jx + 1 + (jyy * gridDimensionX);

                                    if (arrowIndex[j][0] * arrowIndex[j][1] == 0 && arrowIndex[j][2] * arrowIndex[j][3] == 0)
                                    {
                                        jList.Add(j);
                                    }
                                }
                            }

                            if (jList.Count == 1 && currentData[jList[0] % gridDimensionX, jList[0] / gridDimensionX].Equals(string.Empty))
                            {
                                returnValue = currentData[jx, jy].Equals("2") ? "1" : strVal_X;
                                currentIndex = jList[0];
                                break;
                            }
                        }

                        // The same search in the column to the left, which requires entry 1 of the
                        // left neighbour to be zero.
                        j = jx - 1 + (jy * gridDimensionX);    // 左側

                        if (jx > 0 && arrowIndex[j][1] == 0 && arrowIndex[j][2] * arrowIndex[j][3] == 0)
                        {
                            jList.Clear();

                            for (int jyy = 0; jyy < gridDimensionY; jyy++)
                            {
                                if (jyy != jy)
                                {
                                    j = jx - 1 + (jyy * gridDimensionX);

                                    if (arrowIndex[j][0] * arrowIndex[j][1] == 0 && arrowIndex[j][2] * arrowIndex[j][3] == 0)
                                    {
                                        jList.Add(j);
                                    }
                                }
                            }

                            if (jList.Count == 1 && currentData[jList[0] % gridDimensionX, jList[0] / gridDimensionX].Equals(string.Empty))
                            {
                                returnValue = currentData[jx, jy].Equals("2") ? "1" : strVal_X;
                                currentIndex = jList[0];
                                break;
                            }
                        }
                    }
                }
            }

            jList.Clear();

            // An empty result means no cell in the full scan produced a single empty candidate,
            // and currentIndex is then left where it was.
            return returnValue;
        }
    }
}
