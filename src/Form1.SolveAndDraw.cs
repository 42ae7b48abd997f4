using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WhichSide
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs single-step deductions until none applies, falls back to the trial search if they
        /// left cells empty, and then hands the grid on according to placeMode. count counts only
        /// the values placed here, so it is compared with the total number of cells minus nonEmpty.
        /// </summary>
        void GetWholeSolution()
        {
            string str = string.Empty;
            int count = 0;
            // Each pass tries the eight deduction kinds in order, n = 0 to 7, and keeps the first
            // one that returns a value, so lower n take priority. The loop ends on a pass where
            // all eight return empty.
            do
            {
                for (int n = 0; n < 8; n++)
                {
                    str = NextSpecificCellValue(n);
                    if (!str.Equals(string.Empty))
                    {
                        // The value is stored at the cell that currentIndex names after the call,
                        // split into column and row by gridDimensionX. For example, with 9
                        // columns, index 21 is (3, 2).
                        currentData[currentIndex % gridDimensionX, currentIndex / gridDimensionX] = str;
                        count++;
                        break;
                    }
                }
            } while (!str.Equals(string.Empty));

            // The deductions fell short of filling all open cells, so the trial search runs.
            // solveAnyway marks this path for FollowGetUnspecCellValues, and quitProcess is
            // cleared first because the search stops as soon as that flag is set.
            if (count < (gridDimensionX * gridDimensionY - nonEmpty))
            {
                solveAnyway = true;
                this.Invoke(setStatusLabelDelegate, new object[] { 1, "解答検証中..." });
                quitProcess = false;
                GetUnspecCellValues();

                // The count is rebuilt from solutionData over editable cells only, so the test
                // below passes when the search stored a complete solution, even if currentData is
                // still incomplete.
                count = 0;
                for (int y = 0; y < gridDimensionY; y++)
                {
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        if (!isReadOnly[x + y * gridDimensionX] && !solutionData[x, y].Equals(string.Empty))
                        {
                            count++;
                        }
                    }
                }
            }
            // Enough cells are known, so no cell stays current and the status text is cleared.
            if (count >= (gridDimensionX * gridDimensionY - nonEmpty))
            {
                currentIndex = -1;
                this.Invoke(setStatusLabelDelegate, new object[] { 1, "" });
            }

            // A cell whose own value appears among the values GetUsedValues reports for it is
            // rewritten with a value that list lacks. The list is fetched again after every write,
            // so a later n can replace an earlier one.
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    if (GetUsedValues(x, y, currentData).Contains(currentData[x, y]))
                    {
                        for (int n = 1; n <= orgDimension; n++)
                        {
                            if (GetUsedValues(x, y, currentData).IndexOf(n.ToString()) == -1)
                            {
                                currentData[x, y] = n.ToString();
                            }
                        }
                    }
                }
            }
            // Modes 1 and 6 keep the first valid full grid as solutionData. Each then hands over
            // to its follow-up through Invoke, which runs it on the form's thread, and the timer
            // is re-enabled in both modes.
            if (placeMode == 1 || placeMode == 6)
            {
                if (IsAllSolved(currentData) && !IsAllSolved(solutionData))
                {
                    Array.Copy(currentData, solutionData, currentData.Length);
                }

                // In mode 1 only the stored solution is wanted, so editable cells are emptied
                // again before the follow-up runs.
                if (placeMode == 1)
                {
                    for (int y = 0; y < gridDimensionY; y++)
                    {
                        for (int x = 0; x < gridDimensionX; x++)
                        {
                            if (!isReadOnly[x + y * gridDimensionX])
                            {
                                currentData[x, y] = string.Empty;
                            }
                        }
                    }
                    this.Invoke(followHandMakePuzzleDelegate);
                }
                else if (placeMode == 6)
                {
                    this.Invoke(followImportDataDelegate);
                }
                this.Invoke(enableTimerDelegate, new object[] { true });
            }
        }

        /// <summary>
        /// Returns true only if every cell is filled, ConfirmArrowStatus passes for each cell, and
        /// every arrow flag agrees with the cells holding value - 1 or value + 1.
        /// ConfirmArrowStatus takes the coordinates by ref, so fresh copies are made for each cell.
        /// </summary>
        bool IsAllSolved(string[,] tempdata)
        {
            int refX, refY;
            refX = refY = -1;
            bool result = true;

            for (int yy = 0; yy < gridDimensionY; yy++)
            {
                for (int xx = 0; xx < gridDimensionX; xx++)
                {
                    // An empty cell fails at once, which also keeps int.Parse below from ever
                    // seeing an empty string.
                    if (tempdata[xx, yy].Equals(string.Empty))
                    {
                        result = false;
                        break;
                    }
                    refX = xx;
                    refY = yy;
                    result = ConfirmArrowStatus(ref refX, ref refY, tempdata);
                    if (!result)
                    {
                        break;
                    }
                }
                if (!result)
                {
                    break;
                }
            }
            if (!result)
            {
                return result;
            }

            int i, lowerBefore, higherBefore, lowerAfter, higherAfter, value;
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    i = x + y * gridDimensionX;
                    if (!tempdata[x, y].Equals(string.Empty))
                    {
                        // Values must be decimal numbers; a non-numeric string makes int.Parse
                        // throw.
                        value = int.Parse(tempdata[x, y]);
                        // The counters track the cell's value minus one and plus one: the Before
                        // pair counts them to the left, the After pair to the right. For example,
                        // a 5 counts the 4s and 6s on each side.
                        lowerBefore = higherBefore = lowerAfter = higherAfter = 0;
                        for (int xx = x - 1; xx >= 0; xx--)
                        {
                            // The bounds keep 0 and orgDimension + 1 from being searched. A 1 only
                            // counts 2s, and a cell equal to orgDimension only counts lower
                            // values.
                            if (value - 1 > 0)
                            {
                                if (tempdata[xx, y].Equals((value - 1).ToString()))
                                {
                                    lowerBefore++;
                                }
                            }
                            if (value + 1 <= orgDimension)
                            {
                                if (tempdata[xx, y].Equals((value + 1).ToString()))
                                {
                                    higherBefore++;
                                }
                            }
                        }
                        for (int xx = x + 1; xx < gridDimensionX; xx++)
                        {
                            if (value - 1 > 0)
                            {
                                if (tempdata[xx, y].Equals((value - 1).ToString()))
                                {
                                    lowerAfter++;
                                }
                            }
                            if (value + 1 <= orgDimension)
                            {
                                if (tempdata[xx, y].Equals((value + 1).ToString()))
                                {
                                    higherAfter++;
                                }
                            }
                        }
                        // Entry 0 is the left side. Flag 0 forbids any neighbouring value to the
                        // left. Flag 1 requires lowerBefore or higherBefore to be exactly 1, and
                        // any other flag value leaves that side unchecked. For example, a 5 with a
                        // left arrow fails if two 4s and no 6 lie to its left.
                        if (arrowIndex[i][0] == 0)
                        {
                            if (lowerBefore > 0 || higherBefore > 0)
                            {
                                result = false;
                            }
                        }
                        else if (arrowIndex[i][0] == 1)
                        {
                            if (lowerBefore != 1 && higherBefore != 1)
                            {
                                result = false;
                            }
                        }
                        // Likewise with no right arrow, no neighbouring value may lie to the right.
                        if (arrowIndex[i][1] == 0)
                        {
                            if (lowerAfter > 0 || higherAfter > 0)
                            {
                                result = false;
                            }
                        }
                        else if (arrowIndex[i][1] == 1)
                        {
                            if (lowerAfter != 1 && higherAfter != 1)
                            {
                                result = false;
                            }
                        }
                        // This break only leaves the column loop; the check after that loop leaves
                        // the row loop too.
                        if (!result)
                        {
                            break;
                        }

                        // The same counters are reused for the column, with the Before pair
                        // counting above and the After pair counting below.
                        lowerBefore = higherBefore = lowerAfter = higherAfter = 0;
                        for (int yy = y - 1; yy >= 0; yy--)
                        {
                            if (value - 1 > 0)
                            {
                                if (tempdata[x, yy].Equals((value - 1).ToString()))
                                {
                                    lowerBefore++;
                                }
                            }
                            if (value + 1 <= orgDimension)
                            {
                                if (tempdata[x, yy].Equals((value + 1).ToString()))
                                {
                                    higherBefore++;
                                }
                            }
                        }
                        for (int yy = y + 1; yy < gridDimensionY; yy++)
                        {
                            if (value - 1 > 0)
                            {
                                if (tempdata[x, yy].Equals((value - 1).ToString()))
                                {
                                    lowerAfter++;
                                }
                            }
                            if (value + 1 <= orgDimension)
                            {
                                if (tempdata[x, yy].Equals((value + 1).ToString()))
                                {
                                    higherAfter++;
                                }
                            }
                        }
                        // Entries 2 and 3 are the up and down sides and follow the same rules as
                        // left and right.
                        if (arrowIndex[i][2] == 0)
                        {
                            if (lowerBefore > 0 || higherBefore > 0)
                            {
                                result = false;
                            }
                        }
                        else if (arrowIndex[i][2] == 1)
                        {
                            if (lowerBefore != 1 && higherBefore != 1)
                            {
                                result = false;
                            }
                        }
                        if (arrowIndex[i][3] == 0)
                        {
                            if (lowerAfter > 0 || higherAfter > 0)
                            {
                                result = false;
                            }
                        }
                        else if (arrowIndex[i][3] == 1)
                        {
                            if (lowerAfter != 1 && higherAfter != 1)
                            {
                                result = false;
                            }
                        }
                        if (!result)
                        {
                            break;
                        }
                    }
                }
                if (!result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// This is the trial search. Each empty cell is tried with each allowed candidate,
        /// deductions are run forward, and a contradiction rolls the grid back to the snapshot.
        /// The result is always passed to the UI thread, even after a cancel.
        /// </summary>
        void GetUnspecCellValues()
        {
            // count is the number of cells already filled, so GetMonoHit can tell when it has
            // filled the last one.
            int count = 0;
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    if (!currentData[x, y].Equals(string.Empty))
                    {
                        count++;
                    }
                }
            }
            bool solved = false;

            // If filling single-candidate cells completes the grid, it is reported as solved
            // without any search. FollowGetUnspecCellValues still validates that grid with
            // IsAllSolved.
            count = GetMonoHit(count);
            if (count >= (gridDimensionX * gridDimensionY))
            {
                solved = true;
            }
            else
            {
                List<string> candidates = new List<string>();
                // snapshot holds the grid from before any trial; a trial that fills the grid but
                // fails IsAllSolved is restored to it.
                string[,] snapshot = new string[gridDimensionX, gridDimensionX];
                Array.Copy(currentData, snapshot, currentData.Length);
                string result = string.Empty;
                List<string> val = new List<string>();

                // Cells are visited row by row. Each empty cell is tried with every candidate
                // GetValueToUse returns for it, in list order.
                for (int y = 0; y < gridDimensionY; y++)
                {
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        if (currentData[x, y].Equals(string.Empty))
                        {
                            candidates = GetValueToUse(x, y);
                            for (int ct = 0; ct < candidates.Count; ct++)
                            {
                                // GetUsedValues reports the candidate as taken for this cell.
                                // Instead of placing it, every copy of it in the cell's row and
                                // column, and in its block when blockDivided is set, is erased.
                                if (GetUsedValues(x, y, currentData).Contains(candidates[ct]))
                                {
                                    for (int xt = 0; xt < gridDimensionX; xt++)
                                    {
                                        if (currentData[xt, y].Equals(candidates[ct]))
                                        {
                                            currentData[xt, y] = string.Empty;
                                        }
                                    }
                                    for (int yt = 0; yt < gridDimensionY; yt++)
                                    {
                                        if (currentData[x, yt].Equals(candidates[ct]))
                                        {
                                            currentData[x, yt] = string.Empty;
                                        }
                                    }

                                    if (blockDivided)
                                    {
                                        // Here yy is the starting row and xx the starting column
                                        // of the block that holds (x, y). For example, with a
                                        // block length of 3, cell (4, 7) lies in the block
                                        // starting at row 6, column 3.
                                        int yy = blockLength * (y / blockLength);
                                        int xx = blockLength * (x / blockLength);
                                        for (int yt = yy; yt < yy + blockLength; yt++)
                                        {
                                            for (int xt = xx; xt < xx + blockLength; xt++)
                                            {
                                                if (currentData[xt, yt].Equals(candidates[ct]))
                                                {
                                                    currentData[xt, yt] = string.Empty;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The candidate is placed and deductions run forward as in
                                    // GetWholeSolution. Here a value is written only into a cell
                                    // that is still empty, so values already placed are not
                                    // overwritten.
                                    currentData[x, y] = candidates[ct];
                                    do
                                    {
                                        // quitProcess is polled on each deduction pass, so a
                                        // cancel stops the search quickly; the check after the
                                        // loop also leaves the candidate loop.
                                        if (quitProcess)
                                        {
                                            break;
                                        }
                                        for (int n = 0; n < 8; n++)
                                        {
                                            result = NextSpecificCellValue(n);
                                            int xx = currentIndex % gridDimensionX;
                                            int yy = currentIndex / gridDimensionX;
                                            if (!result.Equals(string.Empty) && currentData[xx, yy].Equals(string.Empty))
                                            {
                                                currentData[xx, yy] = result;
                                                break;
                                            }
                                        }
                                    } while (!result.Equals(string.Empty));
                                    if (quitProcess)
                                    {
                                        break;
                                    }

                                    // The filled cells are recounted after the deductions, and
                                    // GetMonoHit runs only while cells remain open.
                                    count = 0;
                                    for (int yt = 0; yt < gridDimensionY; yt++)
                                    {
                                        for (int xt = 0; xt < gridDimensionX; xt++)
                                        {
                                            if (!currentData[xt, yt].Equals(string.Empty))
                                            {
                                                count++;
                                            }
                                        }
                                    }
                                    if (count < (gridDimensionX * gridDimensionY))
                                    {
                                        count = GetMonoHit(count);
                                    }
                                    List<Point> emptyCells = new List<Point>();
                                    for (int yt = 0; yt < gridDimensionY; yt++)
                                    {
                                        for (int xt = 0; xt < gridDimensionX; xt++)
                                        {
                                            if (currentData[xt, yt].Equals(string.Empty))
                                            {
                                                emptyCells.Add(new Point(xt, yt));
                                            }
                                        }
                                    }
                                    // Two open cells that each have the same two candidates can
                                    // take those values either way round. They are filled as
                                    // pair[0] and pair[1], and dualHit and dualPoint record the
                                    // two cells. FollowGetUnspecCellValues uses dualPoint to
                                    // choose a separate message when the current cell is one of
                                    // them.
                                    if (emptyCells.Count == 2)
                                    {
                                        List<string> pair = GetValueToUse(emptyCells[0].X, emptyCells[0].Y);
                                        val = GetValueToUse(emptyCells[1].X, emptyCells[1].Y);
                                        if (pair.Count == 2 && val.Count == 2)
                                        {
                                            bool res = false;
                                            // res turns true if any candidate of the first cell is
                                            // missing from the second. In that case nothing is
                                            // filled, but the two cells are still recorded.
                                            for (int key = 0; key < pair.Count; key++)
                                            {
                                                if (val.IndexOf(pair[key]) == -1)
                                                {
                                                    res = true;
                                                }
                                            }
                                            if (!res)
                                            {
                                                currentData[emptyCells[0].X, emptyCells[0].Y] = pair[0];
                                                currentData[emptyCells[1].X, emptyCells[1].Y] = pair[1];
                                                count += emptyCells.Count;
                                            }
                                            dualHit = true;
                                            dualPoint.Clear();
                                            dualPoint.Add(emptyCells[0]);
                                            dualPoint.Add(emptyCells[1]);
                                        }
                                    }

                                    // A full grid is accepted only when IsAllSolved passes. The
                                    // first valid grid is copied into solutionData; if a valid one
                                    // is stored already, it is kept, and either way the search
                                    // ends. A full but invalid grid is rolled back to snapshot. A
                                    // trial that leaves cells open keeps its values, and the next
                                    // candidate is tried on that grid.
                                    if (count >= (gridDimensionX * gridDimensionY))
                                    {
                                        solved = IsAllSolved(currentData);
                                        if (solved)
                                        {
                                            if (IsAllSolved(solutionData))
                                            {
                                                break;
                                            }
                                            Array.Copy(currentData, solutionData, currentData.Length);
                                            break;
                                        }
                                        else
                                        {
                                            Array.Copy(snapshot, currentData, snapshot.Length);
                                        }
                                    }
                                }
                            }
                            // solved and quitProcess end the candidate, column and row loops in
                            // turn.
                            if (solved)
                            {
                                break;
                            }
                            if (quitProcess)
                            {
                                break;
                            }
                        }
                    }
                    if (solved)
                    {
                        break;
                    }
                    if (quitProcess)
                    {
                        break;
                    }
                }
            }
            // The outcome goes through Invoke so the follow-up runs on the form's thread. This
            // call is reached after a found solution, after an exhausted search, or after a cancel
            // seen through quitProcess.
            this.Invoke(followGetUnspecCellValuesDelegate, new object[] { solved });
        }

        /// <summary>
        /// Makes one row-major pass that fills every empty cell for which GetValueToUse returns
        /// exactly one value, adding one to num per fill, and returns the new count. Cells already
        /// passed are not revisited in this call. The pass stops as soon as num reaches the cell
        /// total; for example, num 79 on a 9 by 9 grid stops after two fills.
        /// </summary>
        int GetMonoHit(int num)
        {
            bool isFull = false;
            List<string> val = new List<string>();
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    if (currentData[x, y].Equals(string.Empty))
                    {
                        val = GetValueToUse(x, y);
                        if (val.Count == 1)
                        {
                            currentData[x, y] = val[0];
                            num++;
                            if (num >= (gridDimensionX * gridDimensionY))
                            {
                                isFull = true;
                                break;
                            }
                        }
                    }
                }
                if (isFull)
                {
                    break;
                }
            }
            return num;
        }

        /// <summary>
        /// Turns the searched grid into UI state. It checks currentData and solutionData with
        /// IsAllSolved, fills solutionData when solving was forced, marks a hint cell, and sets the
        /// status text. The hint and solution-copy part runs only when specific is true and
        /// currentData is valid.
        /// </summary>
        void FollowGetUnspecCellValues(bool specific)
        {
            // After a cancel, only the buttons are restored, and a forced solve returns placeMode
            // to 3.
            if (quitProcess)
            {
                if (placeMode == 3)
                {
                    ButtonEnable();
                }
                if (solveAnyway)
                {
                    solveAnyway = false;
                    placeMode = 3;
                    ButtonEnable();
                }
                return;
            }

            bool solved = IsAllSolved(currentData);
            bool solutionSolved = IsAllSolved(solutionData);

            if (specific)
            {
                if (solved)
                {
                    int i = 0;
                    bool flag = false;
                    for (int y = 0; y < gridDimensionY; y++)
                    {
                        for (int x = 0; x < gridDimensionX; x++)
                        {
                            i = x + y * gridDimensionX;
                            // With solveAnyway set, mode 1 replaces solutionData entirely, while
                            // other modes only fill its empty cells, so values stored earlier are
                            // kept.
                            if (solveAnyway)
                            {
                                if (placeMode == 1)
                                {
                                    solutionData[x, y] = currentData[x, y];
                                }
                                else
                                {
                                    if (solutionData[x, y].Equals(string.Empty))
                                    {
                                        solutionData[x, y] = currentData[x, y];
                                    }
                                }
                            }

                            // The first cell whose box differs from the found grid becomes the
                            // hint, but only in mode 3 and not for a forced solve. With isNext,
                            // the value is shown in the box with foreColor 2; unless that cell is
                            // current, its value is cleared from currentData again. Without
                            // isNext, the cell is only selected and focused, and
                            // toolStripButton[8] is enabled.
                            if (!textBox[i].Text.Equals(currentData[x, y]))
                            {
                                if (!solveAnyway && (placeMode == 3) && !flag)
                                {
                                    if (isNext)
                                    {
                                        cvMode = 0;
                                        foreColor[i] = 2;
                                        textBox[i].Text = currentData[x, y];
                                        SelectTextBox(i, true);
                                        flag = true;
                                        if (i != currentIndex)
                                        {
                                            currentData[x, y] = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        currentIndex = i;
                                        SetStatusLabel(1, "");
                                        SelectTextBox(currentIndex, true);
                                        textBox[currentIndex].Focus();
                                        toolStripButton[8].Enabled = true;
                                        flag = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (!solved)
            {
                // No valid grid was found. currentData is trimmed back to what the boxes show, and
                // res stays true only if every editable box is empty. The message then depends on
                // whether a valid solution is stored and on res.
                bool res = true;
                for (int y = 0; y < gridDimensionY; y++)
                {
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        int i = x + y * gridDimensionX;
                        if (!textBox[i].Text.Equals(currentData[x, y]))
                        {
                            currentData[x, y] = string.Empty;
                        }
                        if (res && !isReadOnly[i] && !textBox[i].Text.Equals(string.Empty))
                        {
                            res = false;
                        }
                    }
                }
                saveData = true;
                currentIndex = -1;
                if (!solutionSolved)
                {
                    SetStatusLabel(1, "解答できません！");
                }
                else
                {
                    if (res)
                    {
                        SetStatusLabel(1, "解答が得られませんでした");
                    }
                    else
                    {
                        SetStatusLabel(1, "途中の解答が間違っています...");
                    }
                }
            }
            else
            {
                // A valid grid that differs from the stored solution produces a message only in
                // mode 3, when the current cell is one of the dualPoint cells; otherwise the
                // status is cleared. Without a valid stored solution, the new grid becomes the
                // stored one.
                if (solutionSolved)
                {
                    bool flag = true;
                    for (int y = 0; y < gridDimensionY; y++)
                    {
                        for (int x = 0; x < gridDimensionX; x++)
                        {
                            if (!currentData[x, y].Equals(solutionData[x, y]))
                            {
                                flag = false;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            break;
                        }
                    }

                    if (flag)
                    {
                        SetStatusLabel(1, "");
                    }
                    else
                    {
                        if ((placeMode == 3) && dualPoint.Contains(new Point(currentIndex % gridDimensionX, currentIndex / gridDimensionX)))
                        {
                            SetStatusLabel(1, "唯一解はありません！");
                        }
                        else
                        {
                            SetStatusLabel(1, "");
                        }
                    }
                    SetStatusLabel(2, "");
                }
                else
                {
                    Array.Copy(currentData, solutionData, currentData.Length);
                    SetStatusLabel(1, "");
                }
            }
            // Mode 1 keeps only the read-only cells in currentData and clears saveData.
            if (placeMode == 1)
            {
                for (int y = 0; y < gridDimensionY; y++)
                {
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        if (!isReadOnly[x + y * gridDimensionX])
                        {
                            currentData[x, y] = string.Empty;
                        }
                    }
                }
                currentIndex = -1;
                saveData = false;
            }
            ButtonEnable();

            // After a failure, focus moves to button[0].
            if (!solved)
            {
                button[0].Focus();
            }

            if (solveAnyway)
            {
                solveAnyway = false;
            }
        }

        /// <summary>
        /// Renders the arrows and block lines into a new bitmap the size of canvas, then swaps it
        /// in. The old image is disposed only after canvas no longer shows it. gr is disposed at
        /// the end, so it must be assigned again before any other drawing call.
        /// </summary>
        void GotoDrawArrow()
        {
            Bitmap bmp = new Bitmap(canvas.Width, canvas.Height);
            gr = Graphics.FromImage(bmp);
            gr.Clear(Color.White);
            DrawArrow(Point.Empty);
            Image oldImage = canvas.Image;
            canvas.Image = bmp;
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
            gr.Dispose();
        }

        /// <summary>
        /// Draws one image per non-zero arrow flag, offset by po. Cells sit on a pitch of cellSize
        /// + 15 pixels, the same as the text boxes, so arrows land in the 15-pixel gaps. Left and
        /// right images are 10 by 14 and centred vertically; up and down images are 14 by 10 and
        /// centred horizontally. For example, with cellSize 30, column 1's left arrow spans x 37 to
        /// 47 against a cell starting at 45, and its right arrow spans 71 to 81 against the cell's
        /// edge at 75.
        /// </summary>
        void DrawArrow(Point po)
        {
            int w1, w2;
            Image img;
            for (int i = 0; i < arrowIndex.Count; i++)
            {
                int x = i % gridDimensionX;
                int y = i / gridDimensionX;
                for (int j = 0; j < arrowIndex[i].Length; j++)
                {
                    if (arrowIndex[i][j] != 0)
                    {
                        w1 = j < 2 ? 10 : 14;
                        w2 = j < 2 ? 14 : 10;
                        if (j == 0)
                        {
                            // Each image is fetched from resources by name on every call.
                            img = (Image)resources.GetObject("left.Image");
                            gr.DrawImage(img, po.X + (cellSize + 15) * x - 8, po.Y + (cellSize + 15) * y + (cellSize - 14) / 2, w1, w2);
                        }
                        else if (j == 1)
                        {
                            img = (Image)resources.GetObject("right.Image");
                            gr.DrawImage(img, po.X + cellSize + (cellSize + 15) * x - 4, po.Y + (cellSize + 15) * y + (cellSize - 14) / 2, w1, w2);
                        }
                        else if (j == 2)
                        {
                            img = (Image)resources.GetObject("up.Image");
                            gr.DrawImage(img, po.X + (cellSize + 15) * x + (cellSize - 14) / 2, po.Y + (cellSize + 15) * y - 8, w1, w2);
                        }
                        else if (j == 3)
                        {
                            img = (Image)resources.GetObject("down.Image");
                            gr.DrawImage(img, po.X + (cellSize + 15) * x + (cellSize - 14) / 2, po.Y + cellSize + (cellSize + 15) * y - 4, w1, w2);
                        }
                    }
                }
            }
            if (blockDivided)
            {
                DrawDividedLine();
            }
        }

        /// <summary>
        /// Works like GotoDrawArrow but draws only the block lines, giving a canvas without arrows.
        /// </summary>
        void DrawCanvas()
        {
            Bitmap bmp = new Bitmap(canvas.Width, canvas.Height);
            gr = Graphics.FromImage(bmp);
            gr.Clear(Color.White);
            if (blockDivided)
            {
                DrawDividedLine();
            }
            Image oldImage = canvas.Image;
            canvas.Image = bmp;
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
            gr.Dispose();
        }

        /// <summary>
        /// Draws blockLength - 1 dashed lines in each direction, with 2 pixels on and 2 off, each
        /// spanning gridDimensionX cells with no trailing gap. gr must already be assigned.
        /// </summary>
        void DrawDividedLine()
        {
            Pen pe = new Pen(Color.Black, 1);
            float[] dashValue = { 2, 2 };
            pe.DashPattern = dashValue;
            for (int i = 1; i < blockLength; i++)
            {
                // Lines are drawn every blockLength cells, in the middle of the gap between them:
                // i * blockLength * pitch - 7. The length uses gridDimensionX for both axes, so
                // the grid is assumed square.
                gr.DrawLine(pe, 0, (i * (cellSize + 15) * blockLength) - 7, (gridDimensionX) * (cellSize + 15) - 15, (i * (cellSize + 15) * blockLength) - 7);
            }
            // For example, with cellSize 30 and blockLength 3 the pitch is 45, and the first line
            // falls at 1 * 45 * 3 - 7 = 128. That is in the gap between cell 2, which ends at 120,
            // and cell 3, which starts at 135.
            for (int i = 1; i < blockLength; i++)
            {
                gr.DrawLine(pe, (i * (cellSize + 15) * blockLength) - 7, 0, (i * (cellSize + 15) * blockLength) - 7, (gridDimensionX) * (cellSize + 15) - 15);
            }
            pe.Dispose();
        }

        /// <summary>
        /// Rebuilds every per-cell array and text box for orgDimension by orgDimension cells, with
        /// all cells read-only, empty and without arrows. It then sets which buttons and whether
        /// the block checkbox are available.
        /// </summary>
        void ResizeGridDimension()
        {
            SetComboBoxItems();

            isReadOnly = new bool[orgDimension * orgDimension];
            for (int i = 0; i < isReadOnly.Length; i++)
            {
                isReadOnly[i] = true;
            }

            foreColor = new int[orgDimension * orgDimension];
            for (int i = 0; i < foreColor.Length; i++)
            {
                foreColor[i] = 0;
            }

            backColor = new int[orgDimension * orgDimension];
            for (int i = 0; i < backColor.Length; i++)
            {
                backColor[i] = 0;
            }

            arrowIndex = new List<int[]>();
            solutionData = new string[orgDimension, orgDimension];
            currentData = new string[orgDimension, orgDimension];
            orgData = new string[orgDimension, orgDimension];
            for (int y = 0; y < orgDimension; y++)
            {
                for (int x = 0; x < orgDimension; x++)
                {
                    arrowIndex.Add(new int[4]);
                    currentData[x, y] = solutionData[x, y] = orgData[x, y] = string.Empty;
                }
            }

            // The canvas covers orgDimension cells with no gap after the last one and is centred
            // in a 390-pixel square that starts at (20, 73). Width is used for both offsets
            // because the canvas is square. For example, cellSize 30 with 9 cells gives 390 and an
            // offset of 0; 6 cells give 255 and an offset of 67.
            canvas.Size = new Size((cellSize + 15) * orgDimension - 15, (cellSize + 15) * orgDimension - 15);
            int x1 = 20 + (390 - canvas.Size.Width) / 2;
            int y1 = 73 + (390 - canvas.Size.Width) / 2;
            canvas.Location = new Point(x1, y1);

            textBox = new TextBox[orgDimension * orgDimension];
            for (int i = 0; i < textBox.Length; i++)
            {
                textBox[i] = new TextBox();
            }
            Font fo = new Font("MS UI Gothic", cellSize / 2, FontStyle.Bold, GraphicsUnit.Point, 128);

            // Box i sits at column i % gridDimensionX and row i / gridDimensionX, so the layout
            // matches the orgDimension-sized arrays when gridDimensionX equals orgDimension. Each
            // box stays read-only until ResetNumberTable changes it.
            for (int i = 0; i < textBox.Length; i++)
            {
                textBox[i] = new TextBox();
                int x = i % gridDimensionX;
                int y = i / gridDimensionX;
                textBox[i].AutoSize = false;
                textBox[i].Size = new Size(cellSize, cellSize);
                textBox[i].Font = fo;
                textBox[i].ReadOnly = true;
                textBox[i].Location = new Point(x1 + (cellSize + 15) * x, y1 + (cellSize + 15) * y);
                textBox[i].BorderStyle = BorderStyle.FixedSingle;
                textBox[i].BackColor = orgBackColor;
                textBox[i].TextAlign = HorizontalAlignment.Center;
                textBox[i].KeyDown += new KeyEventHandler(textBox_KeyDown);
                textBox[i].KeyUp += new KeyEventHandler(textBox_KeyUp);
                textBox[i].TextChanged += new EventHandler(textBox_TextChanged);
                textBox[i].MouseDown += new MouseEventHandler(textBox_MouseDown);
                this.Controls.Add(textBox[i]);
            }
            // Added after the boxes, canvas ends up behind them in the z-order. The boxes cover
            // the cells, and the arrows drawn in the gaps stay visible.
            this.Controls.Add(canvas);

            // Buttons 0 to 2 are enabled. On the tool strip, buttons 0, 2 to 4 and 10 onwards are
            // turned on, and 1 and 5 to 9 are turned off.
            buttonEnabled.Clear();
            for (int i = 0; i < button.Length; i++)
            {
                if (i < 3)
                {
                    buttonEnabled.Add(i);
                }
            }
            EnableButtons();
            for (int i = 0; i < toolStripButton.Length; i++)
            {
                if (i == 0 ||
                    (i > 1 && i < 5) ||
                    (i > 9))
                {
                    toolStripButton[i].Enabled = true;
                }
                else
                {
                    toolStripButton[i].Enabled = false;
                }
            }
            // The block checkbox is usable only at size 9. At other sizes blocks are switched off,
            // and divideChecked records that they were on.
            if (orgDimension == 9)
            {
                checkBox1.Enabled = true;
            }
            else
            {
                if (blockDivided)
                {
                    divideChecked = true;
                    checkBox1.Checked = false;
                }
                checkBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Clears the grid in a way chosen by flags, then restyles every box and redraws. Flags 3
        /// keeps the arrows and the values in boxes whose ReadOnly is set. Flags 2 and 4 keep
        /// read-only states and colour the backgrounds. Flags 5 keeps read-only states and marks
        /// the first row read-only but editable. Any other value resets every cell to editable,
        /// empty and uncoloured.
        /// </summary>
        void ResetNumberTable(int flags)
        {
            cvMode = -1;

            if (!(flags == 3))
            {
                arrowIndex = new List<int[]>();
            }

            for (int y = 0; y < orgDimension; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    // currentIndex doubles as the loop index, so the TextChanged events raised by
                    // the Text assignments below see each box as current. It is set back to -1 at
                    // the end.
                    currentIndex = x + y * gridDimensionX;
                    textBox[currentIndex].Enabled = true;
                    if ((flags == 2) || (flags == 4))
                    {
                        orgData[x, y] = string.Empty;
                        // With radioButton2 checked, rows below the first get background 2, which
                        // is painted lavender below; otherwise read-only cells get background 1.
                        if (radioButton2.Checked && y > 0)
                        {
                            backColor[currentIndex] = 2;
                        }
                        else if (isReadOnly[currentIndex])
                        {
                            backColor[currentIndex] = 1;
                        }
                    }
                    if (flags == 3)
                    {
                        orgData[x, y] = solutionData[x, y] = string.Empty;
                        if (!textBox[currentIndex].ReadOnly)
                        {
                            textBox[currentIndex].Text = currentData[x, y] = string.Empty;
                        }
                    }
                    else
                    {
                        textBox[currentIndex].Text = solutionData[x, y] = currentData[x, y] = orgData[x, y] = string.Empty;
                        arrowIndex.Add(new int[4]);
                        if (!(flags == 2) && !(flags == 4))
                        {
                            backColor[currentIndex] = foreColor[currentIndex] = 0;
                        }
                    }
                    if (!(flags == 2) && !(flags == 3) &&
                        !(flags == 4) && !(flags == 5))
                    {
                        textBox[currentIndex].ReadOnly = isReadOnly[currentIndex] = false;
                    }
                    // In a single-row grid, every row past the first is made read-only, disabled
                    // and lavender, whatever flags is given.
                    if (gridDimensionY == 1 && y > 0)
                    {
                        isReadOnly[currentIndex] = true;
                        textBox[currentIndex].Enabled = false;
                        backColor[currentIndex] = 2;
                    }
                    if ((flags == 5) && (y == 0))
                    {
                        isReadOnly[currentIndex] = true;
                        textBox[currentIndex].Enabled = true;
                        textBox[currentIndex].ReadOnly = false;
                    }
                    // backColor 0 keeps the default background and picks the text colour from
                    // foreColor: 0 is black, 1 is colorDarkDark, and anything else is
                    // highlightColor. backColor 2 leaves the text colour unchanged.
                    if (backColor[currentIndex] == 0)
                    {
                        textBox[currentIndex].BackColor = orgBackColor;
                        if (foreColor[currentIndex] == 0)
                        {
                            textBox[currentIndex].ForeColor = colorBlack;
                        }
                        else if (foreColor[currentIndex] == 1)
                        {
                            textBox[currentIndex].ForeColor = colorDarkDark;
                        }
                        else
                        {
                            textBox[currentIndex].ForeColor = highlightColor;
                        }
                    }
                    else if (backColor[currentIndex] == 1)
                    {
                        textBox[currentIndex].BackColor = ptrnBackColor;
                        textBox[currentIndex].ForeColor = colorBlack;
                    }
                    else if (backColor[currentIndex] == 2)
                    {
                        textBox[currentIndex].BackColor = Color.Lavender;
                    }
                }
            }
            GotoDrawArrow();
            currentIndex = -1;
        }

        /// <summary>
        /// Derives the arrow flags from currentData. Entry 0 or 1 is set when value - 1 or value +
        /// 1 appears to the left or right of the cell in its row, and entry 2 or 3 when it appears
        /// above or below in its column. An empty cell counts as 0, so it points toward any 1. For
        /// example, in the row 3 1 4 2, the 3 sees the 4 and the 2 only to its right, so it gets a
        /// right arrow alone.
        /// </summary>
        void SetArrowIndex()
        {
            arrowIndex.Clear();
            int[] arrows;
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    int num = currentData[x, y].Equals(string.Empty) ? 0 : int.Parse(currentData[x, y]);
                    arrows = new int[4];
                    for (int n = 0; n < gridDimensionX; n++)
                    {
                        if (currentData[n, y].Equals((num - 1).ToString()) || currentData[n, y].Equals((num + 1).ToString()))
                        {
                            if (n < x)
                            {
                                arrows[0] = 1;
                            }
                            else if (n > x)
                            {
                                arrows[1] = 1;
                            }
                        }
                        // Once both sides are set, the scan stops early.
                        if (arrows[0] != 0 && arrows[1] != 0)
                        {
                            break;
                        }
                    }

                    // Columns are scanned only when the grid has all orgDimension rows, so a
                    // single-row grid gets left and right arrows only.
                    if (gridDimensionY == orgDimension)
                    {
                        for (int n = 0; n < gridDimensionY; n++)
                        {
                            if (currentData[x, n].Equals((num - 1).ToString()) || currentData[x, n].Equals((num + 1).ToString()))
                            {
                                if (n < y)
                                {
                                    arrows[2] = 1;
                                }
                                else if (n > y)
                                {
                                    arrows[3] = 1;
                                }
                            }
                            if (arrows[2] != 0 && arrows[3] != 0)
                            {
                                break;
                            }
                        }
                    }
                    arrowIndex.Add(arrows);
                }
            }
        }

        /// <summary>
        /// Stops the solver and sets the flags it checks. With exit true, the timer is disposed and
        /// the data is saved unless saveData shows it already was; otherwise the controls return to
        /// their idle state.
        /// </summary>
        void QuitProcess(bool exit)
        {
            if (currentThread != null)
            {
                if (currentThread.IsAlive)
                {
                    // A thread stopped by Abort does not run on to the closing Invoke of the
                    // search, so the controls are restored here rather than by that follow-up.
                    currentThread.Abort();
                }
            }
            // quitProcess is set even without a live thread, so a search that polls it stops, and
            // FollowGetUnspecCellValues returns early.
            quitProcess = true;
            if (exit)
            {
                timer1.Dispose();
                if (!saveData)
                {
                    SaveData();
                }
            }

            if (!exit)
            {
                EnableTimer(false);
                toolStripComboBox1.Enabled = true;
                groupBox1.Enabled = true;
                radioButton1.Enabled = true;
                radioButton2.Enabled = true;
                // The block checkbox is re-enabled only for a square grid of size 9, matching
                // ResizeGridDimension.
                if ((orgDimension == 9) && (gridDimensionY == gridDimensionX))
                {
                    checkBox1.Enabled = true;
                }
                buttonEnabled.Clear();
                for (int i = 0; i < 3; i++)
                {
                    buttonEnabled.Add(i);
                }
                EnableButtons();
                // The tool strip follows the same pattern as in ResizeGridDimension: 1 and 5 to 9
                // off, the rest on.
                for (int i = 0; i < toolStripButton.Length; i++)
                {
                    if (i == 1 || (i > 4 && i < 10))
                    {
                        toolStripButton[i].Enabled = false;
                    }
                    else
                    {
                        toolStripButton[i].Enabled = true;
                    }
                }
                SetStatusLabel(2, "");
                SetStatusLabel(1, "スレッドを中止しました。");
            }

            this.Cursor = Cursors.Arrow;
            solveAnyway = false;
        }
    }
}
