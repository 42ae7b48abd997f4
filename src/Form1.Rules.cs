/*
 * Suggests the next number to enter on a grid of cells. currentData[x, y] holds each cell's text,
 * with an empty string for a blank cell, and arrowIndex[x + y * gridDimensionX] holds four integer
 * flags per cell: [0] and [1] steer the left- and right-edge rules, and [2] and [3] the top and
 * bottom ones. Each rule method looks for one cell it can settle, writes that cell's flat index
 * into currentIndex and returns the number as a string, or returns an empty string when it finds
 * none. Three of them start at currentIndex and wrap past the last cell, so repeated calls resume
 * where the previous hint landed. All of them ask IsSpecificValue(number, column, row), and some
 * also ask GetValueToUse or GetCandidateCellValue, for the per-cell checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WhichSide
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// 나갈수 있는 경로를 자유로이 변경한경우
        /// </summary>
        private string SpecificCellValue2()
        {
            // maxValue is the grid width as text and maxButOneValue is one less, so a width of 9
            // gives "9" and "8". Both stay strings so they can be compared directly with the
            // currentData text.
            string maxValue = gridDimensionX.ToString();
            string maxButOneValue = (gridDimensionX - 1).ToString();

            string returnValue = string.Empty;
            // Starting one before currentIndex makes the first increment land on currentIndex
            // itself, so the walk begins at the cell that was hinted last.
            int _index = this.currentIndex - 1;
            int startX, startY, neighbourIndex;
            bool isValue1, isValue2;

            // There is one pass per cell, with _index wrapping: in a 4 by 4 grid with currentIndex
            // 14 the cells visited are 14, 15, 0, 1, and so on up to 13. A rule that fires breaks
            // out of the loop. A rule with nothing to do either falls through to the next rule for
            // the same cell or uses continue to skip the remaining rules for that cell.
            for (int j = 0; j < this.gridDimensionX * this.gridDimensionY; j++)
            {
                _index++;

                // _index is reset to 0 both when it reaches exactly the cell count and when
                // currentIndex was negative, so a negative start still walks every cell from 0
                // upward.
                if (_index == (this.gridDimensionX * this.gridDimensionY) || _index < 0) _index = 0;

                // These are the column and row of the flat index. With gridDimensionX 4, index 11
                // gives column 3 and row 2.
                startX = _index % this.gridDimensionX;

                startY = _index / this.gridDimensionX;

                // This is the index of the cell to the right. Each use is guarded by startX == 0
                // placed before the && (the short-circuit), so it is read only as the column-1
                // cell of the same row. At the last column it would fall into the next row, or
                // past the end of the grid.
                neighbourIndex = startX + 1 + startY * this.gridDimensionX;

                // Left-edge pair: the second-column cell carries arrow flag [0] == 1, reached
                // either from column 0 through neighbourIndex or from column 1 directly through
                // _index.
                if ((startX == 0 && this.arrowIndex[neighbourIndex][0] == 1)
                    || (startX == 1 && this.arrowIndex[_index][0] == 1))
                {
                    // The pair qualifies only when the column-1 cell has flag [1] at zero and at
                    // most one of flags [2] and [3] nonzero, because their product is zero
                    // whenever either one is zero.
                    if ((startX == 0 && this.arrowIndex[neighbourIndex][1] == 0 && this.arrowIndex[neighbourIndex][2] * this.arrowIndex[neighbourIndex][3] == 0) ||
                        (startX == 1 && this.arrowIndex[_index][1] == 0 && this.arrowIndex[_index][2] * this.arrowIndex[_index][3] == 0))
                    {
                        if (this.currentData[0, startY].Equals(string.Empty) && this.currentData[1, startY].Equals(string.Empty))
                        {
                            // IsSpecificValue takes the number first, then the column and the row.
                            // With both pair cells blank, 2 and gridDimensionX - 1 are both asked
                            // about at column 0.
                            isValue1 = this.IsSpecificValue(2, 0, startY);
                            isValue2 = this.IsSpecificValue(this.gridDimensionX - 1, 0, startY);

                            if (isValue1 && isValue2)
                            {
                                // When both answers are true the pair stays undecided, and
                                // continue skips every remaining rule for this cell, including the
                                // right-edge, vertical and third-line rules.
                                continue;
                            }
                            else if (isValue1)
                            {
                                // Example: with width 9, row 3 and column 0 scanned at index 27,
                                // and only the answer for 2 true, the hint is "1" for index 28.
                                returnValue = "1";

                                // The hint always targets the second-column cell: neighbourIndex
                                // when scanning column 0, _index when scanning column 1.
                                this.currentIndex = (startX == 0 ? neighbourIndex : _index);

                                break;
                            }
                            else if (isValue2)
                            {
                                returnValue = maxValue;

                                this.currentIndex = (startX == 0 ? neighbourIndex : _index);

                                break;
                            }
                        }
                    }

                    // Past this point the rule needs exactly one of the two cells filled. Both
                    // filled leaves nothing to add. Both blank goes to the next cell here, whether
                    // or not the flag test above let the blank-pair check run.
                    if ((!this.currentData[0, startY].Equals(string.Empty) && !this.currentData[1, startY].Equals(string.Empty))
                        || (this.currentData[0, startY].Equals(string.Empty) && this.currentData[1, startY].Equals(string.Empty)))
                    {
                        continue;
                    }

                    // Column 1 is filled, so the blank column-0 cell is tested with that value
                    // minus one and plus one, and exactly one true answer decides the hint.
                    // Example: column 1 holds "5", (4, 0, y) is false and (6, 0, y) is true, so
                    // column 0 gets "6". Both or neither true falls through to the later rules.
                    if (!this.currentData[1, startY].Equals(string.Empty))
                    {
                        // int.Parse throws FormatException if a filled cell holds anything other
                        // than an integer, so these rules expect every non-empty cell text to be a
                        // number.
                        isValue1 = this.IsSpecificValue(int.Parse(this.currentData[1, startY]) - 1, 0, startY);
                        isValue2 = this.IsSpecificValue(int.Parse(this.currentData[1, startY]) + 1, 0, startY);

                        if (!isValue1 && isValue2)
                        {
                            returnValue = (int.Parse(this.currentData[1, startY]) + 1).ToString();

                            // The target is the column-0 cell: _index itself when scanning column
                            // 0, or one to the left when scanning column 1.
                            this.currentIndex = (startX == 0 ? _index : _index - 1);

                            break;
                        }
                        // This is the mirror case, where only value - 1 is accepted: column 1
                        // holding "5" with only 4 true gives "4" for column 0.
                        if (isValue1 && !isValue2)
                        {
                            returnValue = (int.Parse(this.currentData[1, startY]) - 1).ToString();

                            this.currentIndex = (startX == 0 ? _index : _index - 1);

                            break;
                        }
                    }
                    else
                    {
                        // Here column 0 is filled and column 1 is blank, so the test runs at
                        // column 1. The hint goes to the column-1 cell, reached through
                        // neighbourIndex from column 0 or through _index from column 1.
                        isValue1 = this.IsSpecificValue(int.Parse(this.currentData[0, startY]) - 1, 1, startY);
                        isValue2 = this.IsSpecificValue(int.Parse(this.currentData[0, startY]) + 1, 1, startY);

                        if (!isValue1 && isValue2)
                        {
                            returnValue = (int.Parse(this.currentData[0, startY]) + 1).ToString();

                            this.currentIndex = (startX == 0 ? neighbourIndex : _index);

                            break;
                        }

                        if (isValue1 && !isValue2)
                        {
                            returnValue = (int.Parse(this.currentData[0, startY]) - 1).ToString();

                            this.currentIndex = (startX == 0 ? neighbourIndex : _index);

                            break;
                        }
                    }
                }

                // This is the index of the cell to the left. It is read only when startX is the
                // last column, where it is the second-from-last cell. At column 0 it would be the
                // previous row's last cell or -1, which the && ordering never reaches.
                neighbourIndex = startX - 1 + startY * this.gridDimensionX;

                // Flag [1] == 1 on the second-from-last column cell marks the right-edge pair. It
                // is read through _index from that column, or through neighbourIndex from the last
                // column.
                if ((startX == (this.gridDimensionX - 2) && this.arrowIndex[_index][1] == 1) ||
                    (startX == (this.gridDimensionX - 1) && this.arrowIndex[neighbourIndex][1] == 1))
                {
                    // As on the left, the flagged cell must have flag [0] at zero and must not
                    // have both [2] and [3] nonzero.
                    if ((startX == (this.gridDimensionX - 2) && this.arrowIndex[_index][0] == 0 && this.arrowIndex[_index][2] * this.arrowIndex[_index][3] == 0) ||
                        (startX == (this.gridDimensionX - 1) && this.arrowIndex[neighbourIndex][0] == 0 && this.arrowIndex[neighbourIndex][2] * this.arrowIndex[neighbourIndex][3] == 0))
                    {
                        // Both right-edge cells are blank, so 2 and gridDimensionX - 1 are asked
                        // about at the last column. A single true answer gives "1" or maxValue for
                        // the second-from-last cell.
                        if (this.currentData[this.gridDimensionX - 2, startY].Equals(string.Empty) && this.currentData[this.gridDimensionX - 1, startY].Equals(string.Empty))
                        {
                            isValue1 = this.IsSpecificValue(2, this.gridDimensionX - 1, startY);
                            isValue2 = this.IsSpecificValue(this.gridDimensionX - 1, this.gridDimensionX - 1, startY);

                            if (isValue1 && isValue2)
                            {
                                continue;
                            }
                            else if (isValue1)
                            {
                                returnValue = "1";

                                // The target is the second-from-last column: _index when scanning
                                // it, or neighbourIndex when scanning the last column.
                                this.currentIndex = (startX == (this.gridDimensionX - 2) ? _index : neighbourIndex);

                                break;
                            }
                            else if (isValue2)
                            {
                                returnValue = maxValue;

                                this.currentIndex = (startX == (this.gridDimensionX - 2) ? _index : neighbourIndex);

                                break;
                            }
                        }
                    }

                    // This is the same filter as on the left: if both cells are filled or both are
                    // blank, the pair is skipped for this cell.
                    if ((!this.currentData[this.gridDimensionX - 2, startY].Equals(string.Empty) && !this.currentData[this.gridDimensionX - 1, startY].Equals(string.Empty))
                        || (this.currentData[this.gridDimensionX - 2, startY].Equals(string.Empty) && this.currentData[this.gridDimensionX - 1, startY].Equals(string.Empty)))
                    {
                        continue;
                    }

                    // The second-from-last column is filled, so its value minus one and plus one
                    // are tested at the last column, and the hint goes there. The target is _index
                    // + 1 from the inner column, or _index from the edge. Example: inner "7" with
                    // only 8 accepted at the edge gives "8".
                    if (!this.currentData[this.gridDimensionX - 2, startY].Equals(string.Empty))
                    {
                        isValue1 = this.IsSpecificValue(int.Parse(this.currentData[this.gridDimensionX - 2, startY]) - 1, this.gridDimensionX - 1, startY);
                        isValue2 = this.IsSpecificValue(int.Parse(this.currentData[this.gridDimensionX - 2, startY]) + 1, this.gridDimensionX - 1, startY);

                        if (!isValue1 && isValue2)
                        {
                            returnValue = (int.Parse(this.currentData[this.gridDimensionX - 2, startY]) + 1).ToString();

                            this.currentIndex = (startX == (this.gridDimensionX - 2) ? _index + 1 : _index);

                            break;
                        }

                        if (isValue1 && !isValue2)
                        {
                            returnValue = (int.Parse(this.currentData[this.gridDimensionX - 2, startY]) - 1).ToString();

                            this.currentIndex = (startX == (this.gridDimensionX - 2) ? _index + 1 : _index);

                            break;
                        }
                    }
                    else
                    {
                        // The last column is filled, so the test runs at the second-from-last
                        // column and the hint goes to that cell.
                        isValue1 = this.IsSpecificValue(int.Parse(this.currentData[this.gridDimensionX - 1, startY]) - 1, this.gridDimensionX - 2, startY);
                        isValue2 = this.IsSpecificValue(int.Parse(this.currentData[this.gridDimensionX - 1, startY]) + 1, this.gridDimensionX - 2, startY);

                        if (!isValue1 && isValue2)
                        {
                            returnValue = (int.Parse(this.currentData[this.gridDimensionX - 1, startY]) + 1).ToString();

                            this.currentIndex = (startX == (this.gridDimensionX - 2) ? _index : neighbourIndex);

                            break;
                        }

                        if (isValue1 && !isValue2)
                        {
                            returnValue = (int.Parse(this.currentData[this.gridDimensionX - 1, startY]) - 1).ToString();

                            this.currentIndex = (startX == (this.gridDimensionX - 2) ? _index : neighbourIndex);

                            break;
                        }
                    }
                }

                // The top and bottom pair rules run only on square grids. A grid with unequal
                // sides goes straight on to the third-line rules.
                if (this.gridDimensionY == this.gridDimensionX)
                {
                    // This is the index of the cell below. It is read only with startY == 0, where
                    // it is the row-1 cell. For the last row it would lie past the end of
                    // arrowIndex.
                    neighbourIndex = startX + (startY + 1) * this.gridDimensionX;

                    // Unlike the horizontal rules, flag [2] is tested for any nonzero value rather
                    // than for exactly 1.
                    if ((startY == 0 && this.arrowIndex[neighbourIndex][2] != 0) ||
                    (startY == 1 && this.arrowIndex[_index][2] != 0))
                    {
                        // && binds tighter than ||, so the first half, which has no parentheses,
                        // still groups as one complete startY == 0 case.
                        if (startY == 0 && this.arrowIndex[neighbourIndex][3] == 0 && this.arrowIndex[neighbourIndex][0] * this.arrowIndex[neighbourIndex][1] == 0 ||
                            (startY == 1 && this.arrowIndex[_index][3] == 0 && this.arrowIndex[_index][0] * this.arrowIndex[_index][1] == 0))
                        {
                            // Both top cells of this column are blank, so 2 and gridDimensionX - 1
                            // are asked about at row 0, and a single true answer gives "1" or
                            // maxValue for the row-1 cell.
                            if (this.currentData[startX, 0].Equals(string.Empty) && this.currentData[startX, 1].Equals(string.Empty))
                            {
                                isValue1 = this.IsSpecificValue(2, startX, 0);
                                isValue2 = this.IsSpecificValue(this.gridDimensionX - 1, startX, 0);

                                if (isValue1 && isValue2)
                                {
                                    continue;
                                }
                                else if (isValue1)
                                {
                                    returnValue = "1";

                                    // Example: with width 9 and column 4 scanned in row 0 at index
                                    // 4, the hint goes to index 13 in row 1.
                                    this.currentIndex = (startY == 0 ? neighbourIndex : _index);

                                    break;
                                }
                                else if (isValue2)
                                {
                                    returnValue = maxValue;

                                    this.currentIndex = (startY == 0 ? neighbourIndex : _index);

                                    break;
                                }
                            }
                        }

                        if ((!this.currentData[startX, 1].Equals(string.Empty) && !this.currentData[startX, 0].Equals(string.Empty))
                            || (this.currentData[startX, 1].Equals(string.Empty) && this.currentData[startX, 0].Equals(string.Empty)))
                        {
                            continue;
                        }

                        // Row 1 is filled, so its value minus one and plus one are tested at row
                        // 0, and the target is row 0. From row 1 that is one full row width back:
                        // with width 9, index 12 targets index 3.
                        if (!this.currentData[startX, 1].Equals(string.Empty))
                        {
                            isValue1 = this.IsSpecificValue(int.Parse(this.currentData[startX, 1]) - 1, startX, 0);
                            isValue2 = this.IsSpecificValue(int.Parse(this.currentData[startX, 1]) + 1, startX, 0);

                            if (!isValue1 && isValue2)
                            {
                                returnValue = (int.Parse(this.currentData[startX, 1]) + 1).ToString();

                                this.currentIndex = (startY == 0 ? _index : _index - this.gridDimensionX);

                                break;
                            }

                            if (isValue1 && !isValue2)
                            {
                                returnValue = (int.Parse(this.currentData[startX, 1]) - 1).ToString();

                                this.currentIndex = (startY == 0 ? _index : _index - this.gridDimensionX);

                                break;
                            }
                        }
                        else
                        {
                            // Row 0 is filled, so the test runs at row 1 and the target is the
                            // row-1 cell.
                            isValue1 = this.IsSpecificValue(int.Parse(this.currentData[startX, 0]) - 1, startX, 1);
                            isValue2 = this.IsSpecificValue(int.Parse(this.currentData[startX, 0]) + 1, startX, 1);

                            if (!isValue1 && isValue2)
                            {
                                returnValue = (int.Parse(this.currentData[startX, 0]) + 1).ToString();

                                this.currentIndex = (startY == 0 ? neighbourIndex : _index);

                                break;
                            }

                            if (isValue1 && !isValue2)
                            {
                                returnValue = (int.Parse(this.currentData[startX, 0]) - 1).ToString();

                                this.currentIndex = (startY == 0 ? neighbourIndex : _index);

                                break;
                            }
                        }
                    }

                    // This is the index of the cell above. It is read only for the last row; at
                    // row 0 it would be negative.
                    neighbourIndex = startX + (startY - 1) * this.gridDimensionX;

                    // Flag [3] on the cell in row gridDimensionY - 2 marks the bottom pair. It is
                    // read directly from that row, or through neighbourIndex from the last row.
                    if ((startY == this.gridDimensionY - 2 && this.arrowIndex[_index][3] != 0) ||
                        (startY == this.gridDimensionY - 1 && this.arrowIndex[neighbourIndex][3] != 0))
                    {
                        if ((startY == this.gridDimensionY - 2 && this.arrowIndex[_index][2] == 0 && this.arrowIndex[_index][0] * this.arrowIndex[_index][1] == 0) ||
                            (startY == this.gridDimensionY - 1 && this.arrowIndex[neighbourIndex][2] == 0 && this.arrowIndex[neighbourIndex][0] * this.arrowIndex[neighbourIndex][1] == 0))
                        {
                            // Both bottom cells are blank, so 2 and gridDimensionY - 1 are asked
                            // about at the last row, and the hint goes to the row above it. On
                            // this path, which runs only for square grids, gridDimensionY equals
                            // gridDimensionX.
                            if (this.currentData[startX, this.gridDimensionY - 2].Equals(string.Empty) && this.currentData[startX, this.gridDimensionY - 1].Equals(string.Empty))
                            {
                                isValue1 = this.IsSpecificValue(2, startX, this.gridDimensionY - 1);
                                isValue2 = this.IsSpecificValue((this.gridDimensionY - 1), startX, this.gridDimensionY - 1);

                                if (isValue1 && isValue2)
                                {
                                    continue;
                                }
                                else if (isValue1)
                                {
                                    returnValue = "1";

                                    // The target is the row above the last: _index itself from
                                    // that row, or neighbourIndex from the last row.
                                    this.currentIndex = (startY == (this.gridDimensionY - 2) ? _index : neighbourIndex);

                                    break;
                                }
                                else if (isValue2)
                                {
                                    returnValue = maxValue;

                                    this.currentIndex = (startY == (this.gridDimensionY - 2) ? _index : neighbourIndex);

                                    break;
                                }
                            }
                        }

                        if ((!this.currentData[startX, this.gridDimensionY - 2].Equals(string.Empty) && !this.currentData[startX, this.gridDimensionY - 1].Equals(string.Empty))
                            || (this.currentData[startX, this.gridDimensionY - 2].Equals(string.Empty) && this.currentData[startX, this.gridDimensionY - 1].Equals(string.Empty)))
                        {
                            continue;
                        }

                        // The second-from-last row is filled, so the test runs at the last row and
                        // the hint goes there, one row width ahead when scanning from the row
                        // above.
                        if (!this.currentData[startX, this.gridDimensionY - 2].Equals(string.Empty))
                        {
                            isValue1 = this.IsSpecificValue(int.Parse(this.currentData[startX, this.gridDimensionY - 2]) - 1, startX, this.gridDimensionY - 1);
                            isValue2 = this.IsSpecificValue(int.Parse(this.currentData[startX, this.gridDimensionY - 2]) + 1, startX, this.gridDimensionY - 1);

                            if (!isValue1 && isValue2)
                            {
                                returnValue = (int.Parse(this.currentData[startX, this.gridDimensionY - 2]) + 1).ToString();

                                // Example: with width 9, a row-7 cell at index 68 holding "5", and
                                // only 6 accepted in row 8, the result is "6" at index 77.
                                this.currentIndex = (startY == (this.gridDimensionY - 2) ? _index + this.gridDimensionX : _index);

                                break;
                            }

                            if (isValue1 && !isValue2)
                            {
                                returnValue = (int.Parse(this.currentData[startX, this.gridDimensionY - 2]) - 1).ToString();

                                this.currentIndex = (startY == (this.gridDimensionY - 2) ? _index + this.gridDimensionX : _index);

                                break;
                            }
                        }
                        else
                        {
                            // The last row is filled, so the test runs at the row above it and the
                            // hint goes to that cell.
                            isValue1 = this.IsSpecificValue(int.Parse(this.currentData[startX, this.gridDimensionY - 1]) - 1, startX, this.gridDimensionY - 2);
                            isValue2 = this.IsSpecificValue(int.Parse(this.currentData[startX, this.gridDimensionY - 1]) + 1, startX, this.gridDimensionY - 2);

                            if (!isValue1 && isValue2)
                            {
                                returnValue = (int.Parse(this.currentData[startX, this.gridDimensionY - 1]) + 1).ToString();

                                this.currentIndex = (startY == (this.gridDimensionY - 2) ? _index : neighbourIndex);

                                break;
                            }

                            if (isValue1 && !isValue2)
                            {
                                returnValue = (int.Parse(this.currentData[startX, this.gridDimensionY - 1]) - 1).ToString();

                                this.currentIndex = (startY == (this.gridDimensionY - 2) ? _index : neighbourIndex);

                                break;
                            }
                        }
                    }
                }

                // The third-column rule applies to a column-2 cell whose own flags are [0] == 1
                // and [1] == 0, and it looks only at the three leftmost cells of the row.
                if (startX == 2 && this.arrowIndex[_index][0] == 1 && this.arrowIndex[_index][1] == 0)
                {
                    if (this.currentData[startX, startY].Equals(string.Empty))
                    {
                        // If the column-1 cell has flag [0] at zero, a "2" in either of the two
                        // cells to the left lets this cell take 1, and a maxButOneValue there lets
                        // it take maxValue, each only when IsSpecificValue agrees. Example with
                        // width 9: an "8" in column 0 or 1 and a true answer for 9 give "9" here.
                        if (this.arrowIndex[_index - 1][0] == 0)
                        {
                            if (this.currentData[startX - 1, startY].Equals("2") || this.currentData[startX - 2, startY].Equals("2"))
                            {
                                if (this.IsSpecificValue(1, startX, startY))
                                {
                                    returnValue = "1";

                                    this.currentIndex = _index;

                                    break;
                                }
                            }

                            if (this.currentData[startX - 1, startY].Equals(maxButOneValue) || this.currentData[startX - 2, startY].Equals(maxButOneValue))
                            {
                                if (this.IsSpecificValue(int.Parse(maxValue), startX, startY))
                                {
                                    returnValue = maxValue;

                                    this.currentIndex = _index;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Otherwise, with column 1 filled and column 0 blank, this cell is
                            // tested with the column-1 value minus one and plus one, and exactly
                            // one true answer can lead to a hint here.
                            if (!this.currentData[startX - 1, startY].Equals(string.Empty) && this.currentData[startX - 2, startY].Equals(string.Empty))
                            {
                                int value = int.Parse(this.currentData[startX - 1, startY]);

                                isValue1 = this.IsSpecificValue(value - 1, startX, startY);
                                isValue2 = this.IsSpecificValue(value + 1, startX, startY);

                                if (isValue1 && !isValue2)
                                {
                                    // In the minus-one case, when value + 1 is not the literal 9,
                                    // the hint also needs IsSpecificValue to be false for maxValue
                                    // here and for maxButOneValue at column 0. When value + 1 is
                                    // 9, the hint is given at once. Example with width 9: column 1
                                    // holds "5" and only 4 is accepted here, so "4" is given if 9
                                    // here and 8 at column 0 are both refused.
                                    if ((value + 1) != 9)
                                    {
                                        isValue1 = this.IsSpecificValue(int.Parse(maxValue), startX, startY);
                                        isValue2 = this.IsSpecificValue(int.Parse(maxButOneValue), startX - 2, startY);

                                        if (!isValue1 && !isValue2)
                                        {
                                            returnValue = (value - 1).ToString();

                                            this.currentIndex = _index;

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        returnValue = (value - 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                }

                                else if (!isValue1 && isValue2)
                                {
                                    // The plus-one case mirrors this: unless value - 1 is 1,
                                    // IsSpecificValue must be false for 1 here and for 2 at column
                                    // 0 before value + 1 is hinted.
                                    if ((value - 1) != 1)
                                    {
                                        isValue1 = this.IsSpecificValue(1, startX, startY);
                                        isValue2 = this.IsSpecificValue(2, startX - 2, startY);

                                        if (!isValue1 && !isValue2)
                                        {
                                            returnValue = (value + 1).ToString();

                                            this.currentIndex = _index;

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        returnValue = (value + 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (!this.currentData[startX - 1, startY].Equals(string.Empty) && this.currentData[startX - 2, startY].Equals(string.Empty))
                    {
                        // This cell and column 1 are filled and column 0 is blank. When the two
                        // values differ by one, the next number in the same direction goes to
                        // column 0. Example: 5 here with 4 in column 1 gives "6"; 4 here with 5 in
                        // column 1 gives "3".
                        int valueCurrent = int.Parse(this.currentData[startX, startY]);
                        int valueLeft = int.Parse(this.currentData[startX - 1, startY]);

                        if (Math.Abs(valueCurrent - valueLeft) == 1)
                        {
                            if (valueCurrent > valueLeft)
                            {
                                // The bounds keep the hint between 1 and gridDimensionX. An upward
                                // step stops when this cell already holds the width, and a
                                // downward step stops at 1. Either way the walk moves on to the
                                // next rule.
                                if (valueCurrent < this.gridDimensionX)
                                {
                                    returnValue = (valueCurrent + 1).ToString();

                                    // _index - 2 is column 0, because this rule runs only at
                                    // column 2.
                                    this.currentIndex = _index - 2;

                                    break;
                                }
                            }
                            else if (valueCurrent > 1)
                            {
                                returnValue = (valueCurrent - 1).ToString();

                                this.currentIndex = _index - 2;

                                break;
                            }
                        }
                    }
                }

                // This mirrors the third-column rule on the right: the cell in column
                // gridDimensionX - 3 with flags [0] == 0 and [1] == 1, looking at the two cells to
                // its right and placing edge hints in the last column.
                if (startX == this.gridDimensionX - 3 && this.arrowIndex[_index][0] == 0 && this.arrowIndex[_index][1] == 1)
                {
                    if (this.currentData[startX, startY].Equals(string.Empty))
                    {
                        // If the right neighbour has flag [1] at zero, a "2" or a maxButOneValue
                        // in either of the two right-hand cells lets this cell take 1 or maxValue,
                        // as on the left.
                        if (this.arrowIndex[_index + 1][1] == 0)
                        {
                            if (this.currentData[startX + 1, startY].Equals("2") || this.currentData[startX + 2, startY].Equals("2"))
                            {
                                if (this.IsSpecificValue(1, startX, startY))
                                {
                                    returnValue = "1";

                                    this.currentIndex = _index;

                                    break;
                                }
                            }

                            if (this.currentData[startX + 1, startY].Equals(maxButOneValue) || this.currentData[startX + 2, startY].Equals(maxButOneValue))
                            {
                                if (this.IsSpecificValue(int.Parse(maxValue), startX, startY))
                                {
                                    returnValue = maxValue;

                                    this.currentIndex = _index;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The right neighbour is filled and the last column is blank, so the
                            // right neighbour's value minus one and plus one are tested here.
                            if (!this.currentData[startX + 1, startY].Equals(string.Empty) && this.currentData[startX + 2, startY].Equals(string.Empty))
                            {
                                int value = int.Parse(this.currentData[startX + 1, startY]);

                                isValue1 = this.IsSpecificValue(value - 1, startX, startY);
                                isValue2 = this.IsSpecificValue(value + 1, startX, startY);

                                if (isValue1 && !isValue2)
                                {
                                    // In the minus-one case, value + 1 is compared with the grid
                                    // width parsed from maxValue. The extra refusals are then
                                    // checked here and at the last column, at startX + 2.
                                    if ((value + 1) != int.Parse(maxValue))
                                    {
                                        isValue1 = this.IsSpecificValue(int.Parse(maxValue), startX, startY);
                                        isValue2 = this.IsSpecificValue(int.Parse(maxButOneValue), startX + 2, startY);

                                        if (!isValue1 && !isValue2)
                                        {
                                            returnValue = (value - 1).ToString();

                                            this.currentIndex = _index;

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        returnValue = (value - 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                }

                                else if (!isValue1 && isValue2)
                                {
                                    if ((value - 1) != 1)
                                    {
                                        isValue1 = this.IsSpecificValue(1, startX, startY);
                                        isValue2 = this.IsSpecificValue(2, startX + 2, startY);

                                        if (!isValue1 && !isValue2)
                                        {
                                            returnValue = (value + 1).ToString();

                                            this.currentIndex = _index;

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        returnValue = (value + 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (!this.currentData[startX + 1, startY].Equals(string.Empty) && this.currentData[startX + 2, startY].Equals(string.Empty))
                    {
                        // This cell and its right neighbour are both filled and the last column is
                        // blank, so a step of one continues in the same direction into the last
                        // column.
                        int valueCurrent = int.Parse(this.currentData[startX, startY]);
                        int valueRight = int.Parse(this.currentData[startX + 1, startY]);

                        if (Math.Abs(valueCurrent - valueRight) == 1)
                        {
                            if (valueCurrent > valueRight)
                            {
                                if (valueCurrent < this.gridDimensionX)
                                {
                                    returnValue = (valueCurrent + 1).ToString();

                                    // _index + 2 is the last column, because this rule runs only
                                    // at gridDimensionX - 3.
                                    this.currentIndex = _index + 2;

                                    break;
                                }
                            }
                            else if (valueCurrent > 1)
                            {
                                returnValue = (valueCurrent - 1).ToString();

                                this.currentIndex = _index + 2;

                                break;
                            }
                        }
                    }
                }

                // The third-row rule is the vertical form of the third-column rule, for a row-2
                // cell with flags [2] == 1 and [3] == 0, looking at rows 0 and 1 above it. It runs
                // without the square-grid check, and its upward bound still uses gridDimensionX.
                if (startY == 2 && this.arrowIndex[_index][2] == 1 && this.arrowIndex[_index][3] == 0)
                {
                    if (this.currentData[startX, startY].Equals(string.Empty))
                    {
                        // The row-1 cell above is _index - gridDimensionX. If its flag [2] is
                        // zero, a "2" or a maxButOneValue in either upper cell lets this cell take
                        // 1 or maxValue.
                        if (this.arrowIndex[_index - this.gridDimensionX][2] == 0)
                        {
                            if (this.currentData[startX, startY - 1].Equals("2") || this.currentData[startX, startY - 2].Equals("2"))
                            {
                                if (this.IsSpecificValue(1, startX, startY))
                                {
                                    returnValue = "1";

                                    this.currentIndex = _index;

                                    break;
                                }
                            }

                            if (this.currentData[startX, startY - 1].Equals(maxButOneValue) || this.currentData[startX, startY - 2].Equals(maxButOneValue))
                            {
                                if (this.IsSpecificValue(int.Parse(maxValue), startX, startY))
                                {
                                    returnValue = maxValue;

                                    this.currentIndex = _index;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Row 1 is filled and row 0 is blank, so the row-1 value minus one and
                            // plus one are tested here, with the same extra refusals at row 0 that
                            // the column rule checks at column 0.
                            if (!this.currentData[startX, startY - 1].Equals(string.Empty) && this.currentData[startX, startY - 2].Equals(string.Empty))
                            {
                                int value = int.Parse(this.currentData[startX, startY - 1]);

                                isValue1 = this.IsSpecificValue(value - 1, startX, startY);
                                isValue2 = this.IsSpecificValue(value + 1, startX, startY);

                                if (isValue1 && !isValue2)
                                {
                                    if ((value + 1) != 9)
                                    {
                                        isValue1 = this.IsSpecificValue(int.Parse(maxValue), startX, startY);
                                        isValue2 = this.IsSpecificValue(int.Parse(maxButOneValue), startX, startY - 2);

                                        if (!isValue1 && !isValue2)
                                        {
                                            returnValue = (value - 1).ToString();

                                            this.currentIndex = _index;

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        returnValue = (value - 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                }

                                else if (!isValue1 && isValue2)
                                {
                                    if ((value - 1) != 1)
                                    {
                                        isValue1 = this.IsSpecificValue(1, startX, startY);
                                        isValue2 = this.IsSpecificValue(2, startX, startY - 2);

                                        if (!isValue1 && !isValue2)
                                        {
                                            returnValue = (value + 1).ToString();

                                            this.currentIndex = _index;

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        returnValue = (value + 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (!this.currentData[startX, startY - 1].Equals(string.Empty) && this.currentData[startX, startY - 2].Equals(string.Empty))
                    {
                        // This cell and the one above are filled and row 0 is blank, so a step of
                        // one continues into row 0, two row widths back. Example: with width 9,
                        // index 20 targets index 2.
                        int valueCurrent = int.Parse(this.currentData[startX, startY]);
                        int valueTop = int.Parse(this.currentData[startX, startY - 1]);

                        if (Math.Abs(valueCurrent - valueTop) == 1)
                        {
                            if (valueCurrent > valueTop)
                            {
                                if (valueCurrent < this.gridDimensionX)
                                {
                                    returnValue = (valueCurrent + 1).ToString();

                                    this.currentIndex = _index - 2 * this.gridDimensionX;

                                    break;
                                }
                            }
                            else if (valueCurrent > 1)
                            {
                                returnValue = (valueCurrent - 1).ToString();

                                this.currentIndex = _index - 2 * this.gridDimensionX;

                                break;
                            }
                        }
                    }
                }

                // This last rule mirrors the third-row rule from the bottom: the cell in row
                // gridDimensionY - 3 with flags [2] == 0 and [3] == 1, looking at the two rows
                // below and placing edge hints in the last row.
                if (startY == this.gridDimensionY - 3 && this.arrowIndex[_index][2] == 0 && this.arrowIndex[_index][3] == 1)
                {
                    if (this.currentData[startX, startY].Equals(string.Empty))
                    {
                        // The cell below is _index + gridDimensionX, and its flag [3] decides
                        // between the "2"/maxButOneValue check and the value-step check.
                        if (this.arrowIndex[_index + this.gridDimensionX][3] == 0)
                        {
                            if (this.currentData[startX, startY + 1].Equals("2") || this.currentData[startX, startY + 2].Equals("2"))
                            {
                                if (this.IsSpecificValue(1, startX, startY))
                                {
                                    returnValue = "1";

                                    this.currentIndex = _index;

                                    break;
                                }
                            }

                            if (this.currentData[startX, startY + 1].Equals(maxButOneValue) || this.currentData[startX, startY + 2].Equals(maxButOneValue))
                            {
                                if (this.IsSpecificValue(int.Parse(maxValue), startX, startY))
                                {
                                    returnValue = maxValue;

                                    this.currentIndex = _index;

                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (!this.currentData[startX, startY + 1].Equals(string.Empty) && this.currentData[startX, startY + 2].Equals(string.Empty))
                            {
                                int value = int.Parse(this.currentData[startX, startY + 1]);

                                isValue1 = this.IsSpecificValue(value - 1, startX, startY);
                                isValue2 = this.IsSpecificValue(value + 1, startX, startY);

                                if (isValue1 && !isValue2)
                                {
                                    if ((value + 1) != 9)
                                    {
                                        isValue1 = this.IsSpecificValue(int.Parse(maxValue), startX, startY);
                                        isValue2 = this.IsSpecificValue(int.Parse(maxButOneValue), startX, startY + 2);

                                        if (!isValue1 && !isValue2)
                                        {
                                            returnValue = (value - 1).ToString();

                                            this.currentIndex = _index;

                                            break;
                                        }
                                    }
                                    else
                                    {
                                        returnValue = (value - 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                }

                                else if (!isValue1 && isValue2)
                                {
                                    if ((value - 1) != 1)
                                    {
                                        isValue1 = this.IsSpecificValue(1, startX, startY);
                                        isValue2 = this.IsSpecificValue(2, startX, startY + 2);

                                        // This rule is the last one in the loop body, so continue
                                        // here has the same effect as falling through: the walk
                                        // moves on to the next cell.
                                        if (isValue1 || isValue2) continue;

                                        returnValue = (value + 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                    else
                                    {
                                        returnValue = (value + 1).ToString();

                                        this.currentIndex = _index;

                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (!this.currentData[startX, startY + 1].Equals(string.Empty) && this.currentData[startX, startY + 2].Equals(string.Empty))
                    {
                        // Both cells are filled and the last row is blank, so a step of one
                        // continues into the last row, two row widths ahead.
                        int valueCurrent = int.Parse(this.currentData[startX, startY]);
                        int valueBottom = int.Parse(this.currentData[startX, startY + 1]);

                        if (Math.Abs(valueCurrent - valueBottom) == 1)
                        {
                            if (valueCurrent > valueBottom)
                            {
                                // This is the same upper bound as on the other sides, written as
                                // continue. Since nothing follows it in the loop body, it just
                                // moves on to the next cell.
                                if (valueCurrent >= this.gridDimensionX) continue;

                                returnValue = (valueCurrent + 1).ToString();

                                this.currentIndex = _index + 2 * this.gridDimensionX;

                                break;
                            }
                            else if (valueCurrent > 1)
                            {
                                returnValue = (valueCurrent - 1).ToString();

                                this.currentIndex = _index + 2 * this.gridDimensionX;

                                break;
                            }
                        }
                    }
                }
            }

            // The result is empty when no rule fired in a full lap. currentIndex is written only
            // just before a break, so an empty result leaves it unchanged.
            return returnValue;
        }
        /// <summary>
        /// 중간에 비연속
        /// </summary>
        private string SpecificCellValue3()
        {
            // Looks first along rows, then along columns, for two filled cells whose numbers are
            // two apart with at least one cell between them, and hints the number in between for a
            // blank cell in that gap. Example: row 2 holds 3 in column 1 and 5 in column 4, so 4
            // is tried in columns 2 and 3.
            bool isValid = false;
            int returnValue = 0;
            List<int> currentValue = new List<int>(), currentPosition = new List<int>();

            // Only a currentIndex of exactly the cell count, or a negative one, is reset to 0. The
            // reset happens even when no hint is found, and the scans below start from row 0 and
            // column 0 regardless of currentIndex.
            if (this.currentIndex == this.gridDimensionX * this.gridDimensionY || this.currentIndex < 0)
            {
                this.currentIndex = 0;
            }

            int pointY = 0, pointX1 = 0;
            int sideSearchIndex1 = 0, sideSearchIndex2 = 0;

            bool focus = false;

            // In the row pass, currentValue and currentPosition are parallel lists: the numbers of
            // the filled cells from left to right, and their columns.
            for (int j = 0; j < this.gridDimensionY; j++)
            {
                currentValue.Clear();
                currentPosition.Clear();

                for (int i = 0; i < this.gridDimensionX; i++)
                {
                    if (!this.currentData[i, j].Equals(string.Empty))
                    {
                        currentValue.Add(int.Parse(this.currentData[i, j]));
                        currentPosition.Add(i);
                    }
                }

                for (int i = 0; i < currentValue.Count; i++)
                {
                    if (currentValue.Contains(currentValue[i] + 2) ||
                        currentValue.Contains(currentValue[i] - 2))
                    {
                        // Each value pairs with value + 2 if present, otherwise with value - 2.
                        // For row values 7, 3, 5, the first value, 7, pairs with 5 and gives 6;
                        // when both partners exist, the plus side wins.
                        returnValue = (currentValue.Contains(currentValue[i] + 2) ? currentValue[i] + 1 :
                            currentValue[i] - 1);

                        // IndexOf returns the first match, so when a number repeats in the row,
                        // the column of its first occurrence is used as that end of the pair.
                        sideSearchIndex1 = currentPosition[currentValue.IndexOf(currentValue[i])];
                        sideSearchIndex2 = currentValue.Contains(currentValue[i] + 2) ? 
                            currentPosition[currentValue.IndexOf(currentValue[i] + 2)] :
                            currentPosition[currentValue.IndexOf(currentValue[i] - 2)];

                        // The swap makes sideSearchIndex1 the left end, and the gap is the columns
                        // strictly between the two ends.
                        if (sideSearchIndex2 < sideSearchIndex1)
                        {
                            int _sideSearchIndex2 = sideSearchIndex2;
                            sideSearchIndex2 = sideSearchIndex1;
                            sideSearchIndex1 = _sideSearchIndex2;
                        }

                        // Only a pair with at least one cell between its ends sets focus. An
                        // adjacent pair, such as columns 3 and 4, leaves focus false, and the
                        // search goes on to the next value. returnValue and the side indexes keep
                        // that pair's numbers until they are overwritten.
                        if ((sideSearchIndex2 > sideSearchIndex1 + 1))
                        {
                            focus = true;
                            pointY = j;
                        }
                    }

                    // The first spaced pair found ends the row search. Later rows are not
                    // examined, even if this pair yields no hint.
                    if (focus) break;
                }

                if (focus) break;
            }

            if (focus)
            {
                for (int i = sideSearchIndex1 + 1; i < sideSearchIndex2; i++)
                {
                    // The gap is walked for a blank cell where IsSpecificValue accepts
                    // returnValue.
                    if (this.currentData[i, pointY].Equals(string.Empty))
                    {
                        if (this.IsSpecificValue(returnValue, i, pointY))
                        {
                            // focus is reused here as an ambiguity flag. It turns true when
                            // GetValueToUse lists another value that IsSpecificValue also accepts
                            // for this cell.
                            focus = false;
                            List<string> valueToUse = this.GetValueToUse(i, pointY);

                            for (int j = 0; j < valueToUse.Count; j++)
                            {
                                if (!valueToUse[j].Equals(returnValue.ToString()) &&
                                    this.IsSpecificValue(int.Parse(valueToUse[j]), i, pointY))
                                {
                                    focus = true;
                                    break;
                                }
                            }

                            // An ambiguous cell is skipped, and the gap walk moves on to the next
                            // cell.
                            if (focus) continue;

                            isValid = true;

                            // This is the flat index of the chosen cell: with width 9, column 3 in
                            // row 2 gives 21.
                            this.currentIndex = i + pointY * this.gridDimensionX;

                            break;
                        }
                    }
                }
            }

            // Column pass runs only when the row pass gave no hint; currentPosition here holds
            // row positions.
            if (!isValid)
            {
                // focus is reset because the row pass can leave it true when its gap had no
                // acceptable cell.
                focus = false;

                for (int j = 0; j < this.gridDimensionX; j++)
                {
                    currentValue.Clear();
                    currentPosition.Clear();

                    for (int i = 0; i < this.gridDimensionY; i++)
                    {
                        if (!this.currentData[j, i].Equals(string.Empty))
                        {
                            currentValue.Add(int.Parse(this.currentData[j, i]));
                            currentPosition.Add(i);
                        }
                    }

                    for (int i = 0; i < currentValue.Count; i++)
                    {
                        if (currentValue.Contains(currentValue[i] + 2) ||
                            currentValue.Contains(currentValue[i] - 2))
                        {
                            returnValue = (currentValue.Contains(currentValue[i] + 2) ? currentValue[i] + 1 :
                                currentValue[i] - 1);

                            sideSearchIndex1 = currentPosition[currentValue.IndexOf(currentValue[i])];
                            sideSearchIndex2 = currentValue.Contains(currentValue[i] + 2) ?
                                currentPosition[currentValue.IndexOf(currentValue[i] + 2)] :
                                currentPosition[currentValue.IndexOf(currentValue[i] - 2)];

                            if (sideSearchIndex2 < sideSearchIndex1)
                            {
                                int _sideSearchIndex2 = sideSearchIndex2;
                                sideSearchIndex2 = sideSearchIndex1;
                                sideSearchIndex1 = _sideSearchIndex2;
                            }

                            if ((sideSearchIndex2 > sideSearchIndex1 + 1))
                            {
                                focus = true;
                                // pointX1 records the column. As in the row pass, the search stops
                                // at the first column that holds a spaced pair.
                                pointX1 = j;
                            }
                        }

                        if (focus) break;
                    }

                    if (focus) break;
                }

                if (focus)
                {
                    for (int i = sideSearchIndex1 + 1; i < sideSearchIndex2; i++)
                    {
                        if (this.currentData[pointX1, i].Equals(string.Empty))
                        {
                            if (this.IsSpecificValue(returnValue, pointX1, i))
                            {
                                focus = false;
                                List<string> valueToUse = this.GetValueToUse(pointX1, i);

                                for (int j = 0; j < valueToUse.Count; j++)
                                {
                                    if (!valueToUse[j].Equals(returnValue.ToString()) &&
                                        this.IsSpecificValue(int.Parse(valueToUse[j]), pointX1, i))
                                    {
                                        focus = true;
                                        break;
                                    }
                                }

                                if (focus) continue;

                                isValid = true;

                                // Example: with width 9, column 4 at row 6 gives 58.
                                this.currentIndex = pointX1 + i * this.gridDimensionX;

                                break;
                            }
                        }
                    }
                }
            }

            currentValue.Clear();
            currentPosition.Clear();

            // returnValue may still hold a number from a pair that gave no hint, so isValid alone
            // decides between that number and an empty string.
            if (!isValid) return string.Empty;

            return returnValue.ToString();
        }
        /// <summary>
        /// 주변 셀의 값을 참고
        /// </summary>
        private string SpecificCellValue4()
        {
            // Returns the first blank cell, from currentIndex onward with wrap-around, that has a
            // single value left. That value comes from GetValueToUse alone, or else from
            // GetCandidateCellValue after it narrows that list.
            string returnValue = string.Empty;
            List<string> valueToUse = new List<string>(), candidateValue = new List<string>();
            // This uses the same resume-and-wrap walk as the other scanning rules: the first
            // visited cell is currentIndex, and the index resets to 0 at the cell count or below
            // zero.
            int _index = this.currentIndex - 1;
            int startX, startY;
            startX = startY = 0;

            for (int i = 0; i < this.gridDimensionX * this.gridDimensionY; i++)
            {
                _index++;

                if (_index == (this.gridDimensionX * this.gridDimensionY) || _index < 0) _index = 0;
                startX = _index % this.gridDimensionX;
                startY = _index / this.gridDimensionX;

                // Filled cells are passed over without any call.
                if (this.currentData[startX, startY].Equals(string.Empty))
                {
                    valueToUse.Clear();
                    // valueToUse is replaced by the list the call returns. The Clear before it
                    // acts on the list from the previous blank cell.
                    valueToUse = this.GetValueToUse(startX, startY);

                    if (valueToUse.Count == 1)
                    {
                        returnValue = valueToUse[0];
                        currentIndex = _index;
                        break;
                    }
                    else
                    {
                        candidateValue.Clear();

                        // When more than one value is listed, the whole list goes to
                        // GetCandidateCellValue, and a single remaining value is taken as the
                        // hint.
                        candidateValue = this.GetCandidateCellValue(startX, startY, valueToUse);

                        if (candidateValue.Count == 1)
                        {
                            returnValue = candidateValue[0];
                            currentIndex = _index;
                            break;
                        }
                    }
                }
            }

            valueToUse.Clear();
            candidateValue.Clear();

            // The result is empty when no blank cell narrowed to exactly one value, and
            // currentIndex then stays as it was.
            return returnValue;
        }

        /// <summary>
        /// 2 위의 값에 벽이 있는경우
        /// </summary>
        private string SpecificCellValue5()
        {
            // maxValue mirrors 2 from the top, as topValue and bottomValue mirror 3 and 4.
            // Example for 9: maxValue 8, topValue 7, bottomValue 6.
            string maxValue = (this.gridDimensionX - 1).ToString();
            string topValue = (this.gridDimensionX - 2).ToString();
            string bottomValue = (this.gridDimensionX - 3).ToString();
            string returnValue = string.Empty;

            // This is the same wrap-around walk from currentIndex as in the other scanning rules.
            int _index = this.currentIndex - 1;

            int startX, startY;
            startX = startY = 0;

            for (int i = 0; i < this.gridDimensionX * this.gridDimensionY; i++)
            {
                _index++;
                if (_index == (this.gridDimensionX * this.gridDimensionY) || _index < 0) _index = 0;

                startX = _index % this.gridDimensionX;
                startY = _index / this.gridDimensionX;

                // Only a cell holding "2" or maxValue starts a rule. Each rule below fills one of
                // the two cells on either side of such a cell next to an edge.
                if ((this.currentData[startX, startY].Equals("2")) || (this.currentData[startX, startY].Equals(maxValue)))
                {
                    // In the left-edge case, this cell is in column 1, and both it and the
                    // column-2 cell have flags [0] and [1] nonzero. startX == 1 is tested first,
                    // so _index + 1 is the column-2 cell of the same row.
                    if (startX == 1 && this.arrowIndex[_index][0] * this.arrowIndex[_index][1] != 0 && this.arrowIndex[_index + 1][0] * this.arrowIndex[_index + 1][1] != 0)
                    {
                        if (this.currentData[startX, startY].Equals("2"))
                        {
                            // Beside a 2 the edge and inner cells hold 1 and 3, or 3 and 4, so the
                            // empty edge cell gets 3 when the inner cell holds 4, and the empty
                            // inner cell gets 4 when the edge holds 3.
                            if (this.currentData[startX - 1, startY].Equals(string.Empty) && this.currentData[startX + 1, startY].Equals("4"))
                            {
                                returnValue = "3";

                                // Column 0 is _index - 1 and column 2 is _index + 1. Example: a 2
                                // in column 1, "4" in column 2 and a blank column 0 give "3" for
                                // column 0.
                                this.currentIndex = _index - 1;

                                break;
                            }
                            else if (this.currentData[startX + 1, startY].Equals(string.Empty) && this.currentData[startX - 1, startY].Equals("3"))
                            {
                                returnValue = "4";

                                this.currentIndex = _index + 1;

                                break;
                            }
                        }
                        else if (this.currentData[startX, startY].Equals(maxValue))
                        {
                            // Beside maxValue, the same pair counts down: the edge cell gets
                            // topValue and the inner cell gets bottomValue, each when the other
                            // already holds its value.
                            if (this.currentData[startX - 1, startY].Equals(string.Empty) && this.currentData[startX + 1, startY].Equals(bottomValue))
                            {
                                // Example with width 9: an 8 in column 1 and "6" in column 2 give
                                // "7" for a blank column 0.
                                returnValue = topValue;

                                this.currentIndex = _index - 1;

                                break;
                            }
                            else if (this.currentData[startX + 1, startY].Equals(string.Empty) && this.currentData[startX - 1, startY].Equals(topValue))
                            {
                                returnValue = bottomValue;

                                this.currentIndex = _index + 1;

                                break;
                            }
                        }
                    }

                    // In the right-edge mirror, this cell is in column gridDimensionX - 2, and
                    // both it and the cell to its left have flags [0] and [1] nonzero. The edge
                    // cell is _index + 1 and the inner cell is _index - 1.
                    if (startX == (this.gridDimensionX - 2) && this.arrowIndex[_index][0] * this.arrowIndex[_index][1] != 0 && this.arrowIndex[_index - 1][0] * this.arrowIndex[_index - 1][1] != 0)
                    {
                        if (this.currentData[startX, startY].Equals("2"))
                        {
                            // The pairing matches the left side: a blank edge with "4" inside
                            // gives "3", and a blank inner cell with "3" at the edge gives "4".
                            if (this.currentData[startX + 1, startY].Equals(string.Empty) && this.currentData[startX - 1, startY].Equals("4"))
                            {
                                returnValue = "3";

                                this.currentIndex = _index + 1;

                                break;
                            }
                            else if (this.currentData[startX - 1, startY].Equals(string.Empty) && this.currentData[startX + 1, startY].Equals("3"))
                            {
                                returnValue = "4";

                                this.currentIndex = _index - 1;

                                break;
                            }
                        }
                        else if (this.currentData[startX, startY].Equals(maxValue))
                        {
                            // A blank edge with bottomValue inside gives topValue, and a blank
                            // inner cell with topValue at the edge gives bottomValue.
                            if (this.currentData[startX + 1, startY].Equals(string.Empty) && this.currentData[startX - 1, startY].Equals(bottomValue))
                            {
                                returnValue = topValue;

                                this.currentIndex = _index + 1;

                                break;
                            }
                            else if (this.currentData[startX - 1, startY].Equals(string.Empty) && this.currentData[startX + 1, startY].Equals(topValue))
                            {
                                returnValue = bottomValue;

                                this.currentIndex = _index - 1;

                                break;
                            }
                        }
                    }

                    // In the top-edge version, this cell is in row 1, and both it and the row-2
                    // cell below have flags [2] and [3] nonzero. Row 0 is _index - gridDimensionX
                    // and row 2 is _index + gridDimensionX. This method makes no square-grid
                    // check.
                    if (startY == 1 && this.arrowIndex[_index][2] * this.arrowIndex[_index][3] != 0 && this.arrowIndex[_index + this.gridDimensionX][2] * this.arrowIndex[_index + this.gridDimensionX][3] != 0)
                    {
                        if (this.currentData[startX, startY].Equals("2"))
                        {
                            // Example: with width 9, a 2 at index 10 with "4" in row 2 and a blank
                            // row 0 puts "3" at index 1.
                            if (this.currentData[startX, 0].Equals(string.Empty) && this.currentData[startX, 2].Equals("4"))
                            {
                                returnValue = "3";

                                this.currentIndex = _index - this.gridDimensionX;

                                break;
                            }
                            else if (this.currentData[startX, 2].Equals(string.Empty) && this.currentData[startX, 0].Equals("3"))
                            {
                                returnValue = "4";

                                this.currentIndex = _index + this.gridDimensionX;

                                break;
                            }
                        }
                        else if (this.currentData[startX, startY].Equals(maxValue))
                        {
                            if (this.currentData[startX, 0].Equals(string.Empty) && this.currentData[startX, 2].Equals(bottomValue))
                            {
                                returnValue = topValue;

                                this.currentIndex = _index - this.gridDimensionX;

                                break;
                            }
                            else if (this.currentData[startX, 2].Equals(string.Empty) && this.currentData[startX, 0].Equals(topValue))
                            {
                                returnValue = bottomValue;

                                this.currentIndex = _index + this.gridDimensionX;

                                break;
                            }
                        }
                    }

                    // In the bottom-edge version, this cell is in row gridDimensionY - 2, and the
                    // cell above shares nonzero flags [2] and [3]. The last row is _index +
                    // gridDimensionX and the inner row is _index - gridDimensionX.
                    if (startY == (this.gridDimensionY - 2) && this.arrowIndex[_index][2] * this.arrowIndex[_index][3] != 0 && this.arrowIndex[_index - this.gridDimensionX][2] * this.arrowIndex[_index - this.gridDimensionX][3] != 0)
                    {
                        if (this.currentData[startX, startY].Equals("2"))
                        {
                            if (this.currentData[startX, startY + 1].Equals(string.Empty) && this.currentData[startX, startY - 1].Equals("4"))
                            {
                                returnValue = "3";

                                this.currentIndex = _index + this.gridDimensionX;

                                break;
                            }
                            else if (this.currentData[startX, startY - 1].Equals(string.Empty) && this.currentData[startX, startY + 1].Equals("3"))
                            {
                                returnValue = "4";

                                this.currentIndex = _index - this.gridDimensionX;

                                break;
                            }
                        }
                        else if (this.currentData[startX, startY].Equals(maxValue))
                        {
                            if (this.currentData[startX, startY + 1].Equals(string.Empty) && this.currentData[startX, startY - 1].Equals(bottomValue))
                            {
                                returnValue = topValue;

                                this.currentIndex = _index + this.gridDimensionX;

                                break;
                            }
                            else if (this.currentData[startX, startY - 1].Equals(string.Empty) && this.currentData[startX, startY + 1].Equals(topValue))
                            {
                                returnValue = bottomValue;

                                this.currentIndex = _index - this.gridDimensionX;

                                break;
                            }
                        }
                    }
                }
            }

            // The result is empty when no pair was completed. As in the other scanning rules,
            // currentIndex changes only when a hint is returned.
            return returnValue;
        }
    }
}
