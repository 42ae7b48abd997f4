/*
 * Narrows and picks values for empty cells of a grid held in currentData, where cells whose values
 * differ by one are tied to the arrow flags in arrowIndex. GetValueToUse builds a cell's candidate
 * list from a numeric range. It removes values already used in the cell's row, column and block
 * through GetUsedValues and its three helpers, then applies arrow rules. IsSpecificValue tests one
 * value against the arrows of the cell and of the cells that hold or could hold its neighbouring
 * values, and GetCandidateCellValue filters a list through it. SpecificCellValue6 and
 * SpecificCellValue7 each search for a cell whose value is forced, return that value as a string
 * or an empty string, and leave currentIndex on the chosen cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WhichSide {
    public partial class Form1 : Form {

        /// <summary>
        /// Walks every cell once, starting at currentIndex and wrapping, and stops at the first
        /// empty cell on the middle column or middle row that meets three conditions. A filled
        /// neighbour must share no arrow with it, and after that neighbour's values are cut from
        /// its candidates exactly one value must pass IsSpecificValue. That value is returned and
        /// currentIndex moves to the cell. With no such cell the result is an empty string and
        /// currentIndex keeps its old value.
        /// </summary>
        private string SpecificCellValue6() {
            string result = string.Empty;
            // The largest value as a string; with 6 columns this is "6". It is dropped together
            // with "1" when the cell has arrows on both sides across the neighbour's axis.
            string arrowEndValue = gridDimensionX.ToString();
            List<string> clist = new List<string>();
            List<string> candidate = new List<string>();
            // Starts one before currentIndex because the loop increments first, so the first cell
            // examined is currentIndex itself.
            int tempIndex = currentIndex - 1;
            int col = 0, row = 0;
            string tempValue;
            // One pass per cell, so each cell is looked at once even after wrapping.
            for (int i = 0; i < gridDimensionX * gridDimensionY; i++) {
                tempIndex++;
                // Wraps past the last cell back to 0 and also resets a negative start. For a 5 by
                // 5 grid with currentIndex 23 the order is 23, 24, 0, 1 and so on up to 22.
                if (tempIndex == gridDimensionX * gridDimensionY || tempIndex < 0) {
                    tempIndex = 0;
                }
                // Indices are row-major, index = col + row * gridDimensionX, the same layout used
                // for arrowIndex throughout this code.
                col = tempIndex % gridDimensionX;
                row = tempIndex / gridDimensionX;
                if (currentData[col, row].Equals(string.Empty)) {
                    // The middle line index; with orgDimension 5 this is 2, so only column 2 and
                    // row 2 are examined. Those cells read col - 1, col + 1, row - 1 and row + 1,
                    // which needs orgDimension of at least 3 so the neighbours exist.
                    int orgIndex = (orgDimension - 1) / 2;
                    if (col == orgIndex) {
                        tempValue = currentData[col - 1, row];
                        // The left neighbour counts only when it is filled and no arrow links the
                        // pair: this cell has no left arrow (slot 0) and the neighbour, at
                        // tempIndex - 1, has no right arrow (slot 1).
                        if (!tempValue.Equals(string.Empty) && arrowIndex[tempIndex][0] == 0 && arrowIndex[tempIndex - 1][1] == 0) {
                            int temp = int.Parse(tempValue);
                            // Without a linking arrow the cell drops temp + 1, temp - 1 and temp +
                            // 2; for a neighbour holding 3 this removes "4", "2" and "5".
                            clist = GetValueToUse(col, row);
                            if (clist.Contains((temp + 1).ToString())) {
                                clist.Remove((temp + 1).ToString());
                            }
                            if (clist.Contains((temp - 1).ToString())) {
                                clist.Remove((temp - 1).ToString());
                            }
                            if (clist.Contains((temp + 2).ToString())) {
                                clist.Remove((temp + 2).ToString());
                            }
                            // With both up and down arrows set, "1" and arrowEndValue are removed,
                            // matching the 2 to gridDimensionX - 1 range that GetValueToUse gives
                            // such cells when placeMode is not 0 or 2.
                            if (arrowIndex[tempIndex][2] * arrowIndex[tempIndex][3] != 0) {
                                if (clist.Contains("1")) {
                                    clist.Remove("1");
                                }
                                if (clist.Contains(arrowEndValue)) {
                                    clist.Remove(arrowEndValue);
                                }
                            }
                            // Only a single surviving value is accepted; with none or several
                            // left, the scan tries the next neighbour and then moves on to the
                            // next cell.
                            candidate = GetCandidateCellValue(col, row, clist);
                            if (candidate.Count == 1) {
                                result = candidate[0];
                                // currentIndex records the chosen cell so the caller knows where
                                // the returned value belongs.
                                currentIndex = tempIndex;
                                break;
                            }
                        }
                        // Mirrors the left-neighbour check for the cell at col + 1, whose left
                        // arrow (slot 0) and this cell's right arrow (slot 1) must both be clear.
                        tempValue = currentData[col + 1, row];
                        // tempIndex + 1 is the right neighbour's index in arrowIndex.
                        if (!tempValue.Equals(string.Empty) && arrowIndex[tempIndex][1] == 0 && arrowIndex[tempIndex + 1][0] == 0) {
                            int temp = int.Parse(tempValue);
                            clist = GetValueToUse(col, row);
                            if (clist.Contains((temp + 1).ToString())) {
                                clist.Remove((temp + 1).ToString());
                            }
                            if (clist.Contains((temp - 1).ToString())) {
                                clist.Remove((temp - 1).ToString());
                            }
                            if (clist.Contains((temp + 2).ToString())) {
                                clist.Remove((temp + 2).ToString());
                            }
                            if (arrowIndex[tempIndex][2] * arrowIndex[tempIndex][3] != 0) {
                                if (clist.Contains("1")) {
                                    clist.Remove("1");
                                }
                                if (clist.Contains(arrowEndValue)) {
                                    clist.Remove(arrowEndValue);
                                }
                            }
                            candidate = GetCandidateCellValue(col, row, clist);
                            if (candidate.Count == 1) {
                                result = candidate[0];
                                currentIndex = tempIndex;
                                break;
                            }
                        }
                    }
                    // A single-row grid has no vertical neighbours, so the scan goes on to the
                    // next cell after the horizontal checks.
                    if (gridDimensionY == 1) {
                        continue;
                    }
                    // The vertical checks run on the middle row and compare with the cells above
                    // and below, at tempIndex - gridDimensionX and tempIndex + gridDimensionX. The
                    // centre cell, being on both middle lines, can get all four checks.
                    if (row == orgIndex) {
                        tempValue = currentData[col, row - 1];
                        // The pair is unlinked when this cell has no up arrow (slot 2) and the
                        // cell above has no down arrow (slot 3).
                        if (!tempValue.Equals(string.Empty) && arrowIndex[tempIndex][2] == 0 && arrowIndex[tempIndex - gridDimensionX][3] == 0) {
                            int temp = int.Parse(tempValue);
                            clist = GetValueToUse(col, row);
                            if (clist.Contains((temp + 1).ToString())) {
                                clist.Remove((temp + 1).ToString());
                            }
                            if (clist.Contains((temp - 1).ToString())) {
                                clist.Remove((temp - 1).ToString());
                            }
                            if (clist.Contains((temp + 2).ToString())) {
                                clist.Remove((temp + 2).ToString());
                            }
                            // For a vertical neighbour the perpendicular pair is left and right,
                            // slots 0 and 1.
                            if (arrowIndex[tempIndex][0] * arrowIndex[tempIndex][1] != 0) {
                                if (clist.Contains("1")) {
                                    clist.Remove("1");
                                }
                                if (clist.Contains(arrowEndValue)) {
                                    clist.Remove(arrowEndValue);
                                }
                            }
                            candidate = GetCandidateCellValue(col, row, clist);
                            if (candidate.Count == 1) {
                                result = candidate[0];
                                currentIndex = tempIndex;
                                break;
                            }
                        }
                        // Mirrors the check above for the cell below, using this cell's down arrow
                        // and that cell's up arrow.
                        tempValue = currentData[col, row + 1];
                        if (!tempValue.Equals(string.Empty) && arrowIndex[tempIndex][3] == 0 && arrowIndex[tempIndex + gridDimensionX][2] == 0) {
                            int temp = int.Parse(tempValue);
                            clist = GetValueToUse(col, row);
                            if (clist.Contains((temp + 1).ToString())) {
                                clist.Remove((temp + 1).ToString());
                            }
                            if (clist.Contains((temp - 1).ToString())) {
                                clist.Remove((temp - 1).ToString());
                            }
                            if (clist.Contains((temp + 2).ToString())) {
                                clist.Remove((temp + 2).ToString());
                            }
                            if (arrowIndex[tempIndex][0] * arrowIndex[tempIndex][1] != 0) {
                                if (clist.Contains("1")) {
                                    clist.Remove("1");
                                }
                                if (clist.Contains(arrowEndValue)) {
                                    clist.Remove(arrowEndValue);
                                }
                            }
                            candidate = GetCandidateCellValue(col, row, clist);
                            if (candidate.Count == 1) {
                                result = candidate[0];
                                currentIndex = tempIndex;
                                break;
                            }
                        }
                    }
                }
            }
            clist.Clear();
            candidate.Clear();
            return result;
        }

        /// <summary>
        /// Finds a value that exactly one empty cell in a line can take. It looks first through
        /// rows, starting at the row of currentIndex and wrapping, and then through columns,
        /// starting at its column. The first such value in ascending order is returned and
        /// currentIndex moves to the cell that can take it; if no line has one, an empty string is
        /// returned.
        /// </summary>
        private string SpecificCellValue7() {
            bool found = false;
            string result = string.Empty;
            // An out-of-range currentIndex is reset to 0 before its row and column are read, and
            // this reset stays even when nothing is found.
            if (currentIndex == gridDimensionX * gridDimensionY || currentIndex < 0) {
                currentIndex = 0;
            }
            int orgCol = currentIndex % gridDimensionX;
            int row = currentIndex / gridDimensionX;
            List<string> slist = new List<string>();
            // count[v - 1] is how many empty cells of the current line list v as a candidate. Its
            // size of gridDimensionX covers every value GetValueToUse can return, since that range
            // ends at gridDimensionX.
            int[] count = new int[gridDimensionX];
            int line = row;
            for (int i = 0; i < gridDimensionY; i++) {
                // Counts restart for each line so one line's tallies never leak into the next.
                for (int j = 0; j < count.Length; j++) {
                    count[j] = 0;
                }
                // Example: a row whose empty cells have candidates {1,3}, {3,4} and {3} gives
                // counts 1, 3 and 1 for the values 1, 3 and 4. "1" is chosen ahead of "4", and the
                // first of those cells becomes currentIndex.
                for (int j = 0; j < gridDimensionX; j++) {
                    if (currentData[j, line].Equals(string.Empty)) {
                        slist.Clear();
                        slist = GetValueToUse(j, line);
                        for (int k = 0; k < slist.Count; k++) {
                            // Parsing and subtracting one maps "1" to slot 0 and gridDimensionX to
                            // the last slot.
                            count[int.Parse(slist[k]) - 1]++;
                        }
                    }
                }
                // Values are scanned from 1 upward, so the smallest value with a single place
                // wins.
                for (int j = 0; j < count.Length; j++) {
                    if (count[j] == 1) {
                        result = (j + 1).ToString();
                        // Since the count is 1, exactly one empty cell listed the value, and this
                        // search finds that cell again by asking GetValueToUse for the same cells.
                        for (int k = 0; k < gridDimensionX; k++) {
                            if (currentData[k, line].Equals(string.Empty) && GetValueToUse(k, line).Contains(result)) {
                                currentIndex = k + line * gridDimensionX;
                                break;
                            }
                        }
                        found = true;
                        break;
                    }
                }
                if (found) {
                    break;
                } else {
                    line++;
                    // Rows wrap to 0, so each of the gridDimensionY rows is tried once.
                    if (line == gridDimensionY) {
                        line = 0;
                    }
                }
            }
            // A single-row grid has no columns to search, so whatever the row pass gave, possibly
            // empty, is returned.
            if (found || gridDimensionY == 1) {
                return result;
            }
            // line now names a column. count keeps its gridDimensionX size because candidate
            // values still run up to gridDimensionX.
            line = orgCol;
            for (int i = 0; i < gridDimensionX; i++) {
                for (int j = 0; j < count.Length; j++) {
                    count[j] = 0;
                }
                for (int j = 0; j < gridDimensionY; j++) {
                    if (currentData[line, j].Equals(string.Empty)) {
                        slist.Clear();
                        slist = GetValueToUse(line, j);
                        for (int k = 0; k < slist.Count; k++) {
                            count[int.Parse(slist[k]) - 1]++;
                        }
                    }
                }
                for (int j = 0; j < count.Length; j++) {
                    if (count[j] == 1) {
                        result = (j + 1).ToString();
                        for (int k = 0; k < gridDimensionY; k++) {
                            if (currentData[line, k].Equals(string.Empty) && GetValueToUse(line, k).Contains(result)) {
                                // Converts the column and row back to a row-major index.
                                currentIndex = line + k * gridDimensionX;
                                break;
                            }
                        }
                        found = true;
                        break;
                    }
                }
                if (found) {
                    break;
                } else {
                    line++;
                    if (line == gridDimensionX) {
                        line = 0;
                    }
                }
            }
            if (!found) {
                return string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Keeps, in their original order, the entries of list that IsSpecificValue accepts for the
        /// cell. Each entry is parsed as an integer, so the list must hold numeric strings such as
        /// GetValueToUse produces.
        /// </summary>
        private List<string> GetCandidateCellValue(int col, int row, List<string> list) {
            List<string> result = new List<string>();
            for (int i = 0; i < list.Count; i++) {
                if (IsSpecificValue(int.Parse(list[i]), col, row)) {
                    result.Add(list[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// Decides whether value can go in the empty cell at (col, row) once arrows are taken into
        /// account. After the basic checks it runs a row pass and, unless the grid has one row, a
        /// column pass. Each pass gathers the cells in the line that hold or could hold value - 1
        /// or value + 1, then applies the rule for the cell's own arrows on that axis. A cell with
        /// no arrow on an axis is not limited on that axis, and a row-pass rejection returns before
        /// the column pass.
        /// </summary>
        private bool IsSpecificValue(int value, int col, int row) {
            if (value < 1) {
                return false;
            }
            if (!currentData[col, row].Equals(string.Empty)) {
                return false;
            }
            // Rejects a value already present in the cell's row, in its column for full-height
            // grids, or in its block.
            if (GetUsedValues(col, row, currentData).Contains(value.ToString())) {
                return false;
            }
            // Row-major index of this cell into arrowIndex, used by both passes.
            int arrowIndexWithOffset = col + row * gridDimensionX;
            bool result = true;
            // Neighbours that hold or could hold value-1 or value+1 are sorted by side. The Before
            // lists collect cells before col and the After lists collect cells after it. An empty
            // cell may land in both a Smaller list and a Bigger list.
            List<int> listSmallerBefore = new List<int>();
            List<int> listBiggerBefore = new List<int>();
            List<int> listSmallerAfter = new List<int>();
            List<int> listBiggerAfter = new List<int>();
            List<string> valuesToUse = new List<string>();
            for (int i = 0; i < gridDimensionX; i++) {
                if (i == col) {
                    continue;
                }
                if (currentData[i, row].Equals((value - 1).ToString())) {
                    if (i < col) {
                        listSmallerBefore.Add(i);
                    } else {
                        listSmallerAfter.Add(i);
                    }
                } else if (currentData[i, row].Equals((value + 1).ToString())) {
                    if (i < col) {
                        listBiggerBefore.Add(i);
                    } else {
                        listBiggerAfter.Add(i);
                    }
                } else if (currentData[i, row].Equals(string.Empty)) {
                    // Candidates for the other empty cell come from GetValueToUse, so each empty
                    // cell in the line costs a full candidate computation.
                    valuesToUse = GetValueToUse(i, row);
                    for (int j = 0; j < valuesToUse.Count; j++) {
                        if (valuesToUse[j].Equals((value - 1).ToString())) {
                            if (i < col) {
                                listSmallerBefore.Add(i);
                            } else {
                                listSmallerAfter.Add(i);
                            }
                        }
                        if (valuesToUse[j].Equals((value + 1).ToString())) {
                            if (i < col) {
                                listBiggerBefore.Add(i);
                            } else {
                                listBiggerAfter.Add(i);
                            }
                        }
                    }
                }
            }
            // Arrows on both sides: the value needs a smaller and a bigger value on opposite
            // sides, either smaller-before with bigger-after (foundX) or smaller-after with
            // bigger-before (foundY).
            if (arrowIndex[arrowIndexWithOffset][0] * arrowIndex[arrowIndexWithOffset][1] != 0) {
                // If neither pairing has cells on both sides, the value is rejected without
                // looking at any arrows.
                if (listSmallerBefore.Count * listBiggerAfter.Count == 0 && listSmallerAfter.Count * listBiggerBefore.Count == 0) {
                    result = false;
                } else {
                    bool found, foundX = listSmallerBefore.Count * listBiggerAfter.Count != 0, foundY = listSmallerAfter.Count * listBiggerBefore.Count != 0;
                    // A pairing is refuted when no left cell carries a right arrow or no right
                    // cell carries a left arrow; the value stays while one pairing holds.
                    if (listSmallerBefore.Count * listBiggerAfter.Count != 0) {
                        // Trace: if every smaller-before cell lacks a right arrow, found stays
                        // true and foundX is dropped. Otherwise found is reset, and foundX
                        // survives only if some bigger-after cell has a left arrow.
                        found = true;
                        for (int i = 0; i < listSmallerBefore.Count; i++) {
                            if (arrowIndex[listSmallerBefore[i] + row * gridDimensionX][1] != 0) {
                                found = false;
                                break;
                            }
                        }
                        if (!found) {
                            found = true;
                            for (int i = 0; i < listBiggerAfter.Count; i++) {
                                if (arrowIndex[listBiggerAfter[i] + row * gridDimensionX][0] != 0) {
                                    found = false;
                                    break;
                                }
                            }
                        }
                        if (found) {
                            foundX = false;
                        }
                    }
                    // The second pairing checks right arrows on the bigger-before cells and left
                    // arrows on the smaller-after cells.
                    if (listSmallerAfter.Count * listBiggerBefore.Count != 0) {
                        found = true;
                        for (int i = 0; i < listBiggerBefore.Count; i++) {
                            if (arrowIndex[listBiggerBefore[i] + row * gridDimensionX][1] != 0) {
                                found = false;
                                break;
                            }
                        }
                        if (!found) {
                            found = true;
                            for (int i = 0; i < listSmallerAfter.Count; i++) {
                                if (arrowIndex[listSmallerAfter[i] + row * gridDimensionX][0] != 0) {
                                    found = false;
                                    break;
                                }
                            }
                        }
                        if (found) {
                            foundY = false;
                        }
                    }
                    // The value is rejected only when both pairings are absent or refuted.
                    if (!foundX && !foundY) {
                        result = false;
                    }
                }
            } else if (arrowIndex[arrowIndexWithOffset][0] != 0 && arrowIndex[arrowIndexWithOffset][1] == 0) {
                // Only a left arrow, so the linked partner lies before the cell. Value 1 needs a
                // bigger-before cell with a right arrow and value gridDimensionX needs a
                // smaller-before cell with a right arrow; lacking it, the value is rejected.
                bool okay = true;
                if (value == 1) {
                    for (int i = 0; i < listBiggerBefore.Count; i++) {
                        if (arrowIndex[listBiggerBefore[i] + row * gridDimensionX][1] != 0) {
                            okay = false;
                            break;
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                } else if (value == gridDimensionX) {
                    for (int i = 0; i < listSmallerBefore.Count; i++) {
                        if (arrowIndex[listSmallerBefore[i] + row * gridDimensionX][1] != 0) {
                            okay = false;
                            break;
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                } else if (listSmallerBefore.Count * listBiggerBefore.Count == 0) {
                    // A middle value with only a left arrow needs both a smaller and a bigger
                    // candidate before the cell.
                    result = false;
                } else {
                    // okay turns false when some smaller-before cell has a right arrow and is not
                    // excluded. A cell that also has a left arrow is excluded when a cell to its
                    // right holds value - 2. For value 5, a smaller-before cell at column 1 with
                    // both arrows is excluded by a 3 anywhere from column 2 onward.
                    for (int i = 0; i < listSmallerBefore.Count; i++) {
                        if (arrowIndex[listSmallerBefore[i] + row * gridDimensionX][1] != 0) {
                            bool foundX = true;
                            if (arrowIndex[listSmallerBefore[i] + row * gridDimensionX][0] != 0) {
                                for (int j = listSmallerBefore[i] + 1; j < gridDimensionX; j++) {
                                    if (currentData[j, row].Equals((value - 2).ToString())) {
                                        foundX = false;
                                        break;
                                    }
                                }
                            }
                            if (foundX) {
                                okay = false;
                                break;
                            }
                        }
                    }
                    // Bigger-before cells are checked the same way against value + 2, but only
                    // after a qualifying smaller cell was found. The value survives only when both
                    // kinds qualify; otherwise okay ends true and the value is rejected.
                    if (!okay) {
                        okay = true;
                        for (int i = 0; i < listBiggerBefore.Count; i++) {
                            if (arrowIndex[listBiggerBefore[i] + row * gridDimensionX][1] != 0) {
                                bool foundY = true;
                                if (arrowIndex[listBiggerBefore[i] + row * gridDimensionX][0] != 0) {
                                    for (int j = listBiggerBefore[i] + 1; j < gridDimensionX; j++) {
                                        if (currentData[j, row].Equals((value + 2).ToString())) {
                                            foundY = false;
                                            break;
                                        }
                                    }
                                }
                                if (foundY) {
                                    okay = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                }
            } else if (arrowIndex[arrowIndexWithOffset][0] == 0 && arrowIndex[arrowIndexWithOffset][1] != 0) {
                // Only a right arrow: the same rules using the After lists and the left arrows
                // (slot 0) of those cells. The value - 2 or value + 2 search runs from the start
                // of the row up to the partner cell.
                bool okay = true;
                if (value == 1) {
                    for (int i = 0; i < listBiggerAfter.Count; i++) {
                        if (arrowIndex[listBiggerAfter[i] + row * gridDimensionX][0] != 0) {
                            okay = false;
                            break;
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                } else if (value == gridDimensionX) {
                    for (int i = 0; i < listSmallerAfter.Count; i++) {
                        if (arrowIndex[listSmallerAfter[i] + row * gridDimensionX][0] != 0) {
                            okay = false;
                            break;
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                } else if (listSmallerAfter.Count * listBiggerAfter.Count == 0) {
                    result = false;
                } else {
                    for (int i = 0; i < listSmallerAfter.Count; i++) {
                        if (arrowIndex[listSmallerAfter[i] + row * gridDimensionX][0] != 0) {
                            bool foundX = true;
                            if (arrowIndex[listSmallerAfter[i] + row * gridDimensionX][1] != 0) {
                                for (int j = 0; j < listSmallerAfter[i]; j++) {
                                    if (currentData[j, row].Equals((value - 2).ToString())) {
                                        foundX = false;
                                        break;
                                    }
                                }
                            }
                            if (foundX) {
                                okay = false;
                                break;
                            }
                        }
                    }
                    if (!okay) {
                        okay = true;
                        for (int i = 0; i < listBiggerAfter.Count; i++) {
                            if (arrowIndex[listBiggerAfter[i] + row * gridDimensionX][0] != 0) {
                                bool foundY = true;
                                if (arrowIndex[listBiggerAfter[i] + row * gridDimensionX][1] != 0) {
                                    for (int j = 0; j < listBiggerAfter[i]; j++) {
                                        if (currentData[j, row].Equals((value + 2).ToString())) {
                                            foundY = false;
                                            break;
                                        }
                                    }
                                }
                                if (foundY) {
                                    okay = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                }
            }
            // A row-pass rejection skips the column pass.
            if (!result) {
                return false;
            }
            // The lists are emptied so the column pass can reuse them.
            listSmallerBefore.Clear();
            listBiggerBefore.Clear();
            listBiggerAfter.Clear();
            listSmallerAfter.Clear();
            valuesToUse.Clear();
            // With one row there is no column to check.
            if (gridDimensionY == 1) {
                return result;
            }
            // The column pass reuses the four lists. Here "Before" means rows above the cell and
            // "After" means rows below it, with arrow slots 2 (up) and 3 (down).
            for (int i = 0; i < gridDimensionY; i++) {
                if (i == row) {
                    continue;
                }
                if (currentData[col, i].Equals((value - 1).ToString())) {
                    if (i < row) {
                        listSmallerBefore.Add(i);
                    } else {
                        listSmallerAfter.Add(i);
                    }
                } else if (currentData[col, i].Equals((value + 1).ToString())) {
                    if (i < row) {
                        listBiggerBefore.Add(i);
                    } else {
                        listBiggerAfter.Add(i);
                    }
                } else if (currentData[col, i].Equals(string.Empty)) {
                    valuesToUse = GetValueToUse(col, i);
                    for (int j = 0; j < valuesToUse.Count; j++) {
                        if (valuesToUse[j].Equals((value - 1).ToString())) {
                            if (i < row) {
                                listSmallerBefore.Add(i);
                            } else {
                                listSmallerAfter.Add(i);
                            }
                        }
                        if (valuesToUse[j].Equals((value + 1).ToString())) {
                            if (i < row) {
                                listBiggerBefore.Add(i);
                            } else {
                                listBiggerAfter.Add(i);
                            }
                        }
                    }
                }
            }
            // Same three arrow cases as the row pass, using slots 2 and 3 and indices col + r *
            // gridDimensionX. The end values are still compared with gridDimensionX.
            if (arrowIndex[arrowIndexWithOffset][2] * arrowIndex[arrowIndexWithOffset][3] != 0) {
                if (listSmallerBefore.Count * listBiggerAfter.Count == 0 && listSmallerAfter.Count * listBiggerBefore.Count == 0) {
                    result = false;
                } else {
                    bool found, foundX = listSmallerBefore.Count * listBiggerAfter.Count != 0, foundY = listSmallerAfter.Count * listBiggerBefore.Count != 0;
                    if (listSmallerBefore.Count * listBiggerAfter.Count != 0) {
                        found = true;
                        for (int i = 0; i < listSmallerBefore.Count; i++) {
                            if (arrowIndex[col + listSmallerBefore[i] * gridDimensionX][3] != 0) {
                                found = false;
                                break;
                            }
                        }
                        if (!found) {
                            found = true;
                            for (int i = 0; i < listBiggerAfter.Count; i++) {
                                if (arrowIndex[col + listBiggerAfter[i] * gridDimensionX][2] != 0) {
                                    found = false;
                                    break;
                                }
                            }
                        }
                        if (found) {
                            foundX = false;
                        }
                    }
                    if (listSmallerAfter.Count * listBiggerBefore.Count != 0) {
                        found = true;
                        for (int i = 0; i < listBiggerBefore.Count; i++) {
                            if (arrowIndex[col + listBiggerBefore[i] * gridDimensionX][3] != 0) {
                                found = false;
                                break;
                            }
                        }
                        if (!found) {
                            found = true;
                            for (int i = 0; i < listSmallerAfter.Count; i++) {
                                if (arrowIndex[col + listSmallerAfter[i] * gridDimensionX][2] != 0) {
                                    found = false;
                                    break;
                                }
                            }
                        }
                        if (found) {
                            foundY = false;
                        }
                    }
                    if (!foundX && !foundY) {
                        result = false;
                    }
                }
            } else if (arrowIndex[arrowIndexWithOffset][2] != 0 && arrowIndex[arrowIndexWithOffset][3] == 0) {
                // Only an up arrow: the partners are cells above with a down arrow (slot 3). value
                // - 2 and value + 2 are sought below each partner that also has an up arrow.
                bool okay = true;
                if (value == 1) {
                    for (int i = 0; i < listBiggerBefore.Count; i++) {
                        if (arrowIndex[col + listBiggerBefore[i] * gridDimensionX][3] != 0) {
                            okay = false;
                            break;
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                } else if (value == gridDimensionX) {
                    for (int i = 0; i < listSmallerBefore.Count; i++) {
                        if (arrowIndex[col + listSmallerBefore[i] * gridDimensionX][3] != 0) {
                            okay = false;
                            break;
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                } else if (listSmallerBefore.Count * listBiggerBefore.Count == 0) {
                    result = false;
                } else {
                    for (int i = 0; i < listSmallerBefore.Count; i++) {
                        if (arrowIndex[col + listSmallerBefore[i] * gridDimensionX][3] != 0) {
                            bool foundX = true;
                            if (arrowIndex[col + listSmallerBefore[i] * gridDimensionX][2] != 0) {
                                for (int j = listSmallerBefore[i] + 1; j < gridDimensionY; j++) {
                                    if (currentData[col, j].Equals((value - 2).ToString())) {
                                        foundX = false;
                                        break;
                                    }
                                }
                            }
                            if (foundX) {
                                okay = false;
                                break;
                            }
                        }
                    }
                    if (!okay) {
                        okay = true;
                        for (int i = 0; i < listBiggerBefore.Count; i++) {
                            if (arrowIndex[col + listBiggerBefore[i] * gridDimensionX][3] != 0) {
                                bool foundY = true;
                                if (arrowIndex[col + listBiggerBefore[i] * gridDimensionX][2] != 0) {
                                    for (int j = listBiggerBefore[i] + 1; j < gridDimensionY; j++) {
                                        if (currentData[col, j].Equals((value + 2).ToString())) {
                                            foundY = false;
                                            break;
                                        }
                                    }
                                }
                                if (foundY) {
                                    okay = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                }
            } else if (arrowIndex[arrowIndexWithOffset][2] == 0 && arrowIndex[arrowIndexWithOffset][3] != 0) {
                // Only a down arrow: the partners are cells below with an up arrow (slot 2), and
                // the value - 2 or value + 2 search runs from row 0 down to the partner.
                bool okay = true;
                if (value == 1) {
                    for (int i = 0; i < listBiggerAfter.Count; i++) {
                        if (arrowIndex[col + listBiggerAfter[i] * gridDimensionX][2] != 0) {
                            okay = false;
                            break;
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                } else if (value == gridDimensionX) {
                    for (int i = 0; i < listSmallerAfter.Count; i++) {
                        if (arrowIndex[col + listSmallerAfter[i] * gridDimensionX][2] != 0) {
                            okay = false;
                            break;
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                } else if (listSmallerAfter.Count * listBiggerAfter.Count == 0) {
                    result = false;
                } else {
                    for (int i = 0; i < listSmallerAfter.Count; i++) {
                        if (arrowIndex[col + listSmallerAfter[i] * gridDimensionX][2] != 0) {
                            bool foundX = true;
                            if (arrowIndex[col + listSmallerAfter[i] * gridDimensionX][3] != 0) {
                                for (int j = 0; j < listSmallerAfter[i]; j++) {
                                    if (currentData[col, j].Equals((value - 2).ToString())) {
                                        foundX = false;
                                        break;
                                    }
                                }
                            }
                            if (foundX) {
                                okay = false;
                                break;
                            }
                        }
                    }
                    if (!okay) {
                        okay = true;
                        for (int i = 0; i < listBiggerAfter.Count; i++) {
                            if (arrowIndex[col + listBiggerAfter[i] * gridDimensionX][2] != 0) {
                                bool foundY = true;
                                if (arrowIndex[col + listBiggerAfter[i] * gridDimensionX][3] != 0) {
                                    for (int j = 0; j < listBiggerAfter[i]; j++) {
                                        if (currentData[col, j].Equals((value + 2).ToString())) {
                                            foundY = false;
                                            break;
                                        }
                                    }
                                }
                                if (foundY) {
                                    okay = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (okay) {
                        result = false;
                    }
                }
            }
            listSmallerBefore.Clear();
            listBiggerBefore.Clear();
            listBiggerAfter.Clear();
            listSmallerAfter.Clear();
            valuesToUse.Clear();
            return result;
        }

        /// <summary>
        /// Gathers the values of the other cells in the cell's block, row and column from tempdata,
        /// in that order. The parts are joined without removing duplicates, so a value seen in both
        /// the row and the block appears twice. Callers only test Contains or remove by value,
        /// which the repeats do not affect.
        /// </summary>
        private List<string> GetUsedValues(int col, int row, string[,] tempdata) {
            List<string> result = new List<string>();
            List<string> resultb = new List<string>();
            List<string> resultx = new List<string>();
            List<string> resulty = new List<string>();
            resultx = GetUsedValuesX(col, row, tempdata);
            // Column values join only when gridDimensionY equals orgDimension; otherwise the
            // column is not consulted.
            if (gridDimensionY == orgDimension) {
                resulty = GetUsedValuesY(col, row, tempdata);
            }
            // Block values join only when blockDivided is set.
            if (blockDivided) {
                resultb = GetUsedValuesB(col, row, tempdata);
            }
            for (int i = 0; i < resultb.Count; i++) {
                result.Add(resultb[i]);
            }
            for (int i = 0; i < resultx.Count; i++) {
                result.Add(resultx[i]);
            }
            for (int i = 0; i < resulty.Count; i++) {
                result.Add(resulty[i]);
            }
            resultb.Clear();
            resultx.Clear();
            resulty.Clear();
            return result;
        }

        /// <summary>
        /// Collects the distinct values of the other cells in the blockLength by blockLength square
        /// that holds (col, row).
        /// </summary>
        private List<string> GetUsedValuesB(int col, int row, string[,] tempdata) {
            List<string> result = new List<string>();
            // This is the top-left corner of the block of blockLength cells holding the cell. For
            // example, with blockLength 3, row 4 and col 7, it starts at row 3 and col 6.
            int yOffset = blockLength * (row / blockLength);
            int xOffset = blockLength * (col / blockLength);
            for (int j = yOffset; j < yOffset + blockLength; j++) {
                for (int i = xOffset; i < xOffset + blockLength; i++) {
                    // Compares row-major indices to skip the cell itself.
                    if (i + j * gridDimensionX != col + row * gridDimensionX) {
                        if (!result.Contains(tempdata[i, j])) {
                            result.Add(tempdata[i, j]);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Distinct non-empty values of the row, skipping the cell's own column.
        /// </summary>
        private List<string> GetUsedValuesX(int col, int row, string[,] tempdata) {
            List<string> result = new List<string>();
            for (int i = 0; i < gridDimensionX; i++) {
                if (i != col) {
                    if (!tempdata[i, row].Equals(string.Empty)) {
                        if (!result.Contains(tempdata[i, row])) {
                            result.Add(tempdata[i, row]);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Distinct non-empty values of the column, skipping the cell's own row.
        /// </summary>
        private List<string> GetUsedValuesY(int col, int row, string[,] tempdata) {
            List<string> result = new List<string>();
            for (int i = 0; i < gridDimensionY; i++) {
                if (i != row) {
                    if (!tempdata[col, i].Equals(string.Empty)) {
                        if (!result.Contains(tempdata[col, i])) {
                            result.Add(tempdata[col, i]);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Numbers blocks from 1 in row-major order with blockLength blocks per band of rows. For
        /// blockLength 3, col 7 and row 4 it gives 7 / 3 + 1 + (4 / 3) * 3 = 2 + 1 + 3 = 6.
        /// </summary>
        private int BlockIndex(int col, int row) {
            return col / blockLength + 1 + (row / blockLength) * blockLength;
        }

        /// <summary>
        /// Builds the candidate values for the cell at (col, row) as strings in ascending order. It
        /// starts from a range and removes values used in the row, column and block. When arrowMode
        /// is set it also drops values that break the arrow rules, narrows edge cells linked by an
        /// arrow to a filled partner, and forces a value that no other cell in the row or column
        /// can take.
        /// </summary>
        private List<string> GetValueToUse(int col, int row) {
            List<string> candidate = new List<string>();
            int forN = 1, forT = gridDimensionX;
            int arrowIndexWithOffset = col + row * gridDimensionX;
            // placeMode 0 and 2 keep the full range 1 to gridDimensionX. In other modes a cell
            // with arrows on both horizontal sides or both vertical sides gets 2 to gridDimensionX
            // - 1; with gridDimensionX 6 that is 2 to 5.
            if (placeMode == 0 || placeMode == 2) {
            } else {
                if (arrowIndex[arrowIndexWithOffset][0] * arrowIndex[arrowIndexWithOffset][1] != 0 || arrowIndex[arrowIndexWithOffset][2] * arrowIndex[arrowIndexWithOffset][3] != 0) {
                    forN = 2;
                    forT = gridDimensionX - 1;
                }
            }
            for (int i = forN; i <= forT; i++) {
                candidate.Add(i.ToString());
            }
            List<string> removeList;
            // The list returned here is cleared afterwards and reused to collect the arrow-based
            // removals.
            removeList = GetUsedValues(col, row, currentData);
            // candidate holds no duplicates, so one Remove takes a value out entirely; repeats in
            // removeList fail the Contains test.
            for (int i = 0; i < removeList.Count; i++) {
                if (candidate.Contains(removeList[i])) {
                    candidate.Remove(removeList[i]);
                }
            }
            removeList.Clear();
            if (arrowMode) { //화살표 대상 칸의 인덱스 0:왼쪽 1:오른쪽 2:위쪽 3:아래쪽
                int number;
                // Each filled cell in the row or column holding candidate + 1 or candidate - 1
                // must be joined to this cell by facing arrows. A cell on the left needs its right
                // arrow and this cell's left arrow, and a cell on the right needs its left arrow
                // and this cell's right arrow; otherwise the candidate is queued for removal.
                // Example: candidate 4 at column 3 with a 5 at column 1 goes unless both arrows
                // are set.
                for (int i = 0; i < candidate.Count; i++) {
                    for (int j = 0; j < gridDimensionX; j++) {
                        if (j != col && !currentData[j, row].Equals(string.Empty)) {
                            number = int.Parse(candidate[i]);
                            if (currentData[j, row].Equals((number + 1).ToString()) || currentData[j, row].Equals((number - 1).ToString())) {
                            } else {
                                // Cells whose value is not one away from the candidate are
                                // skipped.
                                continue;
                            }
                            if (j < col) {
                                if (arrowIndex[j + row * gridDimensionX][1] == 0 || arrowIndex[arrowIndexWithOffset][0] == 0) {
                                    removeList.Add(candidate[i]);
                                }
                            } else if (j > col) {
                                if (arrowIndex[j + row * gridDimensionX][0] == 0 || arrowIndex[arrowIndexWithOffset][1] == 0) {
                                    removeList.Add(candidate[i]);
                                }
                            }
                        }
                    }
                    // The column check uses the down arrow of a cell above and the up arrow of a
                    // cell below, each paired with this cell's facing arrow.
                    for (int j = 0; j < gridDimensionY; j++) {
                        if (j != row && !currentData[col, j].Equals(string.Empty)) {
                            number = int.Parse(candidate[i]);
                            if (currentData[col, j].Equals((number + 1).ToString()) || currentData[col, j].Equals((number - 1).ToString())) {
                            } else {
                                continue;
                            }
                            if (j < row) {
                                if (arrowIndex[col + j * gridDimensionX][3] == 0 || arrowIndex[arrowIndexWithOffset][2] == 0) {
                                    removeList.Add(candidate[i]);
                                }
                            } else if (j > row) {
                                if (arrowIndex[col + j * gridDimensionX][2] == 0 || arrowIndex[arrowIndexWithOffset][3] == 0) {
                                    removeList.Add(candidate[i]);
                                }
                            }
                        }
                    }
                }
                // Removals are applied after the loop so the indices into candidate stay fixed
                // while it is being walked.
                for (int i = 0; i < removeList.Count; i++) {
                    if (candidate.Contains(removeList[i])) {
                        candidate.Remove(removeList[i]);
                    }
                }
                // Covers the first two columns when column 1 has a left arrow, slot 0 equal to 1,
                // and the other cell of the pair is filled. The candidates shrink to the filled
                // value plus or minus one, so a partner holding 4 leaves only "3" and "5".
                if ((col == 0 && !currentData[1, row].Equals(string.Empty) && arrowIndex[arrowIndexWithOffset + 1][0] == 1) || (col == 1 && !currentData[0, row].Equals(string.Empty) && arrowIndex[arrowIndexWithOffset][0] == 1)) {
                    //배치할 칸의 우측이나 좌측이 화살표 대상 칸이면서 오른쪽이나 왼쪽이 일반 숫자인 경우
                    number = (col == 0) ? int.Parse(currentData[1, row]) : int.Parse(currentData[0, row]);
                    // Walks backwards so RemoveAt does not shift entries not yet checked.
                    for (int j = candidate.Count - 1; j >= 0; j--) {
                        if (int.Parse(candidate[j]) != number - 1 && int.Parse(candidate[j]) != number + 1) {
                            candidate.RemoveAt(j);
                        }
                    }
                }
                // The same narrowing for the last two columns, keyed on the right arrow (slot 1)
                // of column gridDimensionX - 2.
                if ((col == gridDimensionX - 1 && arrowIndex[arrowIndexWithOffset - 1][1] == 1 && !currentData[col - 1, row].Equals(string.Empty)) || (col == gridDimensionX - 2 && arrowIndex[arrowIndexWithOffset][1] == 1 && !currentData[col + 1, row].Equals(string.Empty))) {
                    number = (col == gridDimensionX - 1) ? int.Parse(currentData[col - 1, row]) : int.Parse(currentData[col + 1, row]);
                    for (int j = candidate.Count - 1; j >= 0; j--) {
                        if (int.Parse(candidate[j]) != number - 1 && int.Parse(candidate[j]) != number + 1) {
                            candidate.RemoveAt(j);
                        }
                    }
                }
                // The vertical narrowing and the forced-value search run only when the grid has
                // its full height, gridDimensionY equal to orgDimension.
                if (gridDimensionY == orgDimension) {
                    // Covers the top two rows, keyed on the up arrow (slot 2) of row 1 and a
                    // filled partner.
                    if ((row == 0 && !currentData[col, 1].Equals(string.Empty) && arrowIndex[arrowIndexWithOffset + gridDimensionX][2] == 1) || (row == 1 && !currentData[col, 0].Equals(string.Empty) && arrowIndex[arrowIndexWithOffset][2] == 1)) {
                        //배치할 칸의 아래쪽이나 위쪽이 화살표 대상 칸이면서 아래쪽이나 위쪽이 일반 숫자인 경우
                        number = (row == 0) ? int.Parse(currentData[col, 1]) : int.Parse(currentData[col, 0]);
                        for (int j = candidate.Count - 1; j >= 0; j--) {
                            if (int.Parse(candidate[j]) != number - 1 && int.Parse(candidate[j]) != number + 1) {
                                candidate.RemoveAt(j);
                            }
                        }
                    }
                    // Covers the bottom two rows, keyed on the down arrow (slot 3) of row
                    // gridDimensionY - 2 and a filled partner.
                    if ((row == gridDimensionY - 1 && !currentData[col, row - 1].Equals(string.Empty) && arrowIndex[arrowIndexWithOffset - gridDimensionX][3] == 1) || (row == gridDimensionY - 2 && arrowIndex[arrowIndexWithOffset][3] == 1 && !currentData[col, row + 1].Equals(string.Empty))) {
                        number = (row == gridDimensionY - 1) ? int.Parse(currentData[col, row - 1]) : int.Parse(currentData[col, row + 1]);
                        for (int j = candidate.Count - 1; j >= 0; j--) {
                            if (int.Parse(candidate[j]) != number - 1 && int.Parse(candidate[j]) != number + 1) {
                                candidate.RemoveAt(j);
                            }
                        }
                    }
                    // founduv marks a candidate that every other cell of the row, or of the
                    // column, is shown unable to take. tempList holds those ruled-out cells:
                    // filled ones, empty ones whose own column or row already holds the candidate,
                    // and, for the end values, empty ones with both arrows on that axis set to 1.
                    bool founduv = false;
                    string foundvalue = string.Empty;
                    List<int> tempList = new List<int>();
                    for (int j = 0; j < candidate.Count; j++) {
                        tempList.Clear();
                        for (int k = 0; k < gridDimensionX; k++) {
                            if (k != col) {
                                if (!currentData[k, row].Equals(string.Empty)) {
                                    tempList.Add(k);
                                } else {
                                    for (int l = 0; l < gridDimensionY; l++) {
                                        if (currentData[k, l].Equals(candidate[j])) {
                                            tempList.Add(k);
                                            break;
                                        }
                                    }
                                    if (candidate[j].Equals("1") || candidate[j].Equals(gridDimensionX.ToString())) {
                                        if (arrowIndex[k+ row * gridDimensionX][0] == 1 && arrowIndex[k + row * gridDimensionX][1] == 1) {//0 or gridDimensionX가 그 행에 존재하고 도전 대상 칸의 그 행에서 양쪽 화살표가 있는 칸
                                            if (tempList.IndexOf(k) == -1) {
                                                tempList.Add(k);
                                            }
                                        }
                                    }
                                }
                                // The count reaches gridDimensionX - 1 only once all other columns
                                // are ruled out. Example: with gridDimensionX 4 and col 2, column
                                // 0 filled, and columns 1 and 3 empty but each already holding "3"
                                // elsewhere, the count is 3, so "3" is forced.
                                if (tempList.Count == gridDimensionX - 1) {
                                    founduv = true;
                                    foundvalue = candidate[j];
                                    break;
                                }
                            }
                        }
                        if (founduv) {
                            break;
                        }
                        tempList.Clear();
                        // The same test down the column, checking each other row for the candidate
                        // and, for 1 or gridDimensionY, for both up and down arrows set to 1.
                        for (int k = 0; k < gridDimensionY; k++) {
                            if (k != row) {
                                if (!currentData[col, k].Equals(string.Empty)) {
                                    tempList.Add(k);
                                } else {
                                    for (int l = 0; l < gridDimensionX; l++) {
                                        if (currentData[l, k].Equals(candidate[j])) {
                                            tempList.Add(k);
                                            break;
                                        }
                                    }
                                    if (candidate[j].Equals("1") || candidate[j].Equals(gridDimensionY.ToString())) {
                                        if (arrowIndex[col + k * gridDimensionX][2] == 1 && arrowIndex[col + k * gridDimensionX][3] == 1) {//0 or gridDimensionY가 그 행에 존재하고 도전 대상 칸의 그 행에서 양쪽 화살표가 있는 칸
                                            if (tempList.IndexOf(k) == -1) {
                                                tempList.Add(k);
                                            }
                                        }
                                    }
                                }
                                if (tempList.Count == gridDimensionY - 1) {
                                    founduv = true;
                                    foundvalue = candidate[j];
                                    break;
                                }
                            }
                        }
                        if (founduv) {
                            break;
                        }
                    }
                    // The first forced candidate in ascending order replaces the whole list, so
                    // the caller sees a single value.
                    if (founduv) {
                        candidate.Clear();
                        candidate.Add(foundvalue);
                    }
                }
            }
            return candidate;
        }
    }
}
