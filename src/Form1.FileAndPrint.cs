/*
 * Loads and saves puzzle data as gzip-compressed Shift_JIS text, keeps buttons and tool strip
 * items in step with the puzzle state, runs the elapsed-time display, colours the selected cell,
 * and handles page setup and printing. ImportData reads a header, the grid width and height, a
 * block-division flag and up to eight comma-separated rows, then fills the per-cell arrays
 * foreColor, backColor, isReadOnly, arrowIndex, currentData and solutionData in the row-major
 * order that ExportData writes. When the loaded solution is incomplete, ImportData starts
 * GetWholeSolution on a worker thread; otherwise it calls FollowImportData, which resets undo and
 * timer state and then calls ButtonEnable. placeMode and saveData are shared by most methods here
 * and steer which controls are enabled. OnPrint attaches PrintCanvas to a PrintDocument, and
 * PrintCanvas points the shared gr at the printer graphics so that DrawArrow draws onto the page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.ComponentModel;
using System.Text;

namespace WhichSide {
	public partial class Form1 : Form {

		//データ入力
		private void ImportData()
		{
			// Saving first when there are unsaved changes; if SaveData returns true the import is
			// abandoned, and placeMode is restored from tempMode.
			SetStatusLabel( 1, "" );
			// Every early exit below restores placeMode from this copy.
			int tempMode = placeMode;

			if( saveData == false )
			{
				placeMode = 0;
				if( SaveData() == true )
				{
					placeMode = tempMode;
					return;
				}
			}

			bool error = false;
			string fname;
			List<string> tempArray = new List<string>();

			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Title = "データ読込";
			ofd.FileName = "";
			ofd.Filter="dat ファイル (*.dat)|*.dat|すべてのファイル (*.*)|*.*";

			ofd.InitialDirectory = currentDirectry;
			// A cancelled dialog restores placeMode and leaves the current puzzle untouched.
			if( ofd.ShowDialog() == DialogResult.OK )
			{
				fname = ofd.FileName;
			}
			else
			{
				fname = string.Empty;
				placeMode = tempMode;
				return;
			}

			try {
				Encoding enc = Encoding.GetEncoding("Shift_JIS");
				// The whole compressed file is read into memory first and decompressed from a
				// MemoryStream.
				FileStream fs = new FileStream( fname, FileMode.Open, FileAccess.Read, FileShare.Read );
				byte[] Buf = new byte[fs.Length];
				int ret = fs.Read( Buf, 0, Buf.Length );
				fs.Close();

				if( ret != Buf.Length ) {
					SetStatusLabel( 1, "読み込みに失敗しました。" );
					return;
				}
				MemoryStream ms = new MemoryStream( Buf );
				GZipStream myGzip = new GZipStream( ms, CompressionMode.Decompress );

				int n;
				List<int> DataList = new List<int>();
				// ReadByte returns -1 at end of stream, so this copies each decompressed byte
				// until the data runs out.
				while( (n = myGzip.ReadByte()) >= 0 )
					DataList.Add( n );

				byte[] data2 = new byte[DataList.Count];
				for( int i = 0; i < DataList.Count; i++ )
					data2.SetValue( (byte)DataList[i], i );

				myGzip.Close();
				ms.Close();
				string line = enc.GetString( data2 );
				line.Trim();
				// ExportData ends every row with '\n', so the last element of the split is an
				// empty string.
				string[] lines = line.Split( '\n' );

				// Contains is used, so the "#WhichSide Data#" header written by ExportData
				// matches.
				if( lines[0].Contains( "#WhichSide Data" ) ) {
					gridDimensionX = int.Parse(lines[1]);
					gridDimensionY = int.Parse(lines[2]);
					// The flag is inverted: "0" in the file means the grid is block-divided, which
					// matches how ExportData writes it.
					blockDivided = int.Parse(lines[3])==0;
					for( int j = 4; j < lines.Length; j++ )
						tempArray.Add( lines[j] );

				} else {
					error = true;
					placeMode = tempMode;
					CustomMessageBox.Show( this, "データを読み込めません", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			} catch( Exception e ) {
				error = true;
				placeMode = tempMode;
				CustomMessageBox.Show( this, e.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			if( error == false ) {
				List<string[]> dataList = new List<string[]>();
				// Only the first eight rows are used: 0 cell text, 1 solution, 2 to 5 the four
				// arrow indexes, 6 fore colour, 7 back colour; the trailing empty line falls past
				// index 7.
				for( int l = 0; l < tempArray.Count; l++ )
				{
					if( l > 7 ) break;
					dataList.Add( tempArray[l].Split(',') );
				}

				changeDimension = false;
				// Width maps to combo index 9→0, 8→1, 7→2, 6→3, 5→4; any other width leaves the
				// selection as it was.
				switch( gridDimensionX )
				{
					case 9:
						comboBox1.SelectedIndex = 0;
						break;
					case 8:
						comboBox1.SelectedIndex = 1;
						break;
					case 7:
						comboBox1.SelectedIndex = 2;
						break;
					case 6:
						comboBox1.SelectedIndex = 3;
						break;
					case 5:
						comboBox1.SelectedIndex = 4;
						break;
				}
				changeDimension = true;

				// A square grid selects radioButton1 and a one-row grid selects radioButton2; any
				// other shape changes neither.
				if( gridDimensionY == gridDimensionX && radioButton1.Checked == false )
				{
					radioButton1.Checked = true;
				}
				else
				if( gridDimensionY == 1 && radioButton2.Checked == false )
				{
					radioButton2.Checked = true;
				}

				// divideChecked is set before each checkbox change so the change can be told apart
				// from a user click.
				if( blockDivided == true && checkBox1.Checked == false )
				{
					divideChecked = true;
					checkBox1.Checked = true;
				}
				if( blockDivided == false && checkBox1.Checked == true )
				{
					divideChecked = true;
					checkBox1.Checked = false;
				}

				// A new width rebuilds the dimension-dependent items; the same width only resets
				// the number table and redraws.
				if( gridDimensionX != orgDimension )
				{
					orgDimension = gridDimensionX;
					ChangeDimensionItem();
				}
				else{
					ResetNumberTable(0);
					DrawCanvas();
				}
				// In the one-row layout block division is switched off and its checkbox disabled;
				// otherwise the checkbox is re-enabled for a 9-wide grid.
				if( radioButton2.Checked == true )
				{
					if( blockDivided == true )
					{
						divideChecked = true;
						checkBox1.Checked = false;
					}
					checkBox1.Enabled = false;
				}
				else{
					if( orgDimension == 9 )
						checkBox1.Enabled = true;
				}

				cvMode = -1;
				nonEmpty = 0;

				for( int i = 0; i < gridDimensionY; i++ ) {
					for( int j = 0; j < gridDimensionX; j++ ) {
						// Row-major index: with a width of 9, column 2 of row 1 is cell 11.
						int ii = j + i*gridDimensionX;
						foreColor[ii] = int.Parse(dataList[6][ii]);
						backColor[ii] = int.Parse(dataList[7][ii]);
						// Any non-zero back colour marks a given cell, which the user cannot edit.
						isReadOnly[ii] = backColor[ii] != 0;
						textBox[ii].ReadOnly = isReadOnly[ii];
						currentData[j, i] = textBox[ii].Text = dataList[0][ii];
						solutionData[j, i] = dataList[1][ii];

						arrowIndex[ii][0] = int.Parse(dataList[2][ii]);
						arrowIndex[ii][1] = int.Parse(dataList[3][ii]);
						arrowIndex[ii][2] = int.Parse(dataList[4][ii]);
						arrowIndex[ii][3] = int.Parse(dataList[5][ii]);

						// Editable cells use the normal background, with dark text when foreColor
						// is 1 and highlight text otherwise.
						if(backColor[ii] == 0)
						{
							textBox[ii].BackColor = orgBackColor;
							textBox[ii].ForeColor = foreColor[ii]==1
													?colorDarkDark
													:highlightColor;
						}
						// Pattern cells get black text on the pattern background and are counted
						// in nonEmpty.
						if(backColor[ii] == 1)
						{
							textBox[ii].BackColor = ptrnBackColor;
							textBox[ii].ForeColor = colorBlack;
							nonEmpty++;
						}
					}
				}
				// orgData keeps the loaded cell texts; FollowImportData copies them back into
				// currentData.
				Array.Copy(currentData, orgData, currentData.Length);
				bool allSolved = IsAllSolved(solutionData);
				dataList.Clear();
				GotoDrawArrow();

				// Without a full solution, editable solution cells are blanked, every button and
				// grid option is disabled, and the solver runs on a background thread in placeMode
				// 6.
				if( allSolved == false )
				{
					for( int i = 0; i < gridDimensionY; i++ ) {
						for( int j = 0; j < gridDimensionX; j++ ) {
							if(isReadOnly[j + i*gridDimensionX] == false)
								solutionData[j, i] = string.Empty;
						}
					}
					placeMode = 6;
					currentIndex = -1;
					toolStripComboBox1.Enabled = false;
					groupBox1.Enabled = false;
					groupBox2.Enabled = false;
					radioButton1.Enabled = false;
					radioButton2.Enabled = false;
					checkBox1.Enabled = false;

					// With buttonEnabled empty, EnableButtons disables every button.
					buttonEnabled.Clear();
					EnableButtons();
					// Tool strip item 9 is left as the one enabled item while the solver runs.
					for( int i = 0; i < toolStripButton.Length; i++ ) {
						if(i == 9)
							toolStripButton[i].Enabled = true;
						else
							toolStripButton[i].Enabled = false;
					}
					this.Cursor = Cursors.WaitCursor;
					SetStatusLabel( 1, "解答検証中..." );
					// quitProcess is cleared before the thread starts so the solver does not stop
					// at once.
					quitProcess = false;
					currentThread = new Thread( GetWholeSolution );
					currentThread.Start();
				}else{
					placeMode = 3;
					FollowImportData();
				}
			}
			tempArray.Clear();
		}

		//データ入力（後処理）
		private void FollowImportData()
		{
			// Resets the timer, selection, undo and redo history and dual-point tracking for a
			// freshly loaded puzzle, marks it as saved, and restores the cell texts from orgData.
			placeMode = 3;
			EnableTimer(true);
			currentIndex = -1;
			cvData.Clear();
			undoCount = redoCount = 0;
			dualHit = false;
			dualPoint.Clear();
			cvCount = -1;
			saveData = true;
			Array.Copy(orgData, currentData, orgData.Length);

			SetHintLevel();
			ButtonEnable();
		}

		//データ出力（タイトル問題を保存）
		public bool ExportData()
		{
			// Returns true once the file is written; a cancelled dialog or a write or open failure
			// returns false.
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.CreatePrompt = true;
			sfd.OverwritePrompt = true;
			sfd.Title = "データ保存";
			sfd.Filter="dat ファイル (*.dat)|*.dat|すべてのファイル (*.*)|*.*";
			sfd.AddExtension = true;
			// The dialog is pre-filled with the name of the last file saved.
			sfd.FileName = Path.GetFileName(lastFile);

			// The directory is created first so the dialog can open in it even if it does not
			// exist yet.
			Directory.CreateDirectory(currentDirectry);
			sfd.InitialDirectory = currentDirectry;
			string fname;

			if( sfd.ShowDialog() == DialogResult.OK )
			{
				fname = sfd.FileName;
			}
			else
			{
				fname = string.Empty;
			}
			if( fname.Equals( string.Empty ) ) {
				return false;
			}

			currentDirectry = Path.GetDirectoryName(fname);

			//文字コードを指定する
			Encoding enc = Encoding.GetEncoding("Shift_JIS");
			try
			{
				//書き込むファイルを開く
				System.IO.FileStream fs = new System.IO.FileStream(
				fname, System.IO.FileMode.Create);
				System.IO.Compression.GZipStream gz = new GZipStream(
				fs, System.IO.Compression.CompressionMode.Compress);

				try
				{
					// With a full solution every solution cell is written; otherwise only the
					// given read-only cells keep theirs and editable cells get empty fields.
					bool allSolved = IsAllSolved(solutionData);

					//１行ずつ書き込む
					string dataLine0 = gridDimensionX.ToString()+"\n";
					string dataLine1 = gridDimensionY.ToString()+"\n";
					string dataLine2 = "";
					dataLine2 = blockDivided == true ? "0" : "1";
					dataLine2 +=  "\n";
					string dataLine3 = "";
					string dataLine4 = "";
					string dataLine5 = "";
					string dataLine6 = "";
					string dataLine7 = "";
					string dataLine8 = "";
					string dataLine9 = "";
					string dataLine10 = "";

					for( int i = 0; i < gridDimensionY; i++ ) {
						for( int j = 0; j < gridDimensionX; j++ ) {
							int ii = j + i*gridDimensionX;

							// Each row is built as comma-terminated fields, e.g. two cells give
							// "3,5,", and the trailing comma is removed below.
							dataLine3 = dataLine3 + textBox[ii].Text + ",";
							if(allSolved == true)
							{
								dataLine4 = dataLine4 + solutionData[j, i] + ",";
							}
							else
							if(isReadOnly[ii] == true)
							{
								dataLine4 = dataLine4 + solutionData[j, i] + ",";
							}
							else
							{
								dataLine4 += ",";
							}

							dataLine5 = dataLine5 + arrowIndex[ii][0].ToString() + ",";
							dataLine6 = dataLine6 + arrowIndex[ii][1].ToString() + ",";
							dataLine7 = dataLine7 + arrowIndex[ii][2].ToString() + ",";
							dataLine8 = dataLine8 + arrowIndex[ii][3].ToString() + ",";
							dataLine9 = dataLine9 + foreColor[ii].ToString() + ",";
							dataLine10 = dataLine10 + backColor[ii].ToString() + ",";

						}
					}
					dataLine3 = dataLine3.Substring(0,dataLine3.Length -1);
					dataLine4 = dataLine4.Substring(0,dataLine4.Length -1);
					dataLine5 = dataLine5.Substring(0,dataLine5.Length -1);
					dataLine6 = dataLine6.Substring(0,dataLine6.Length -1);
					dataLine7 = dataLine7.Substring(0,dataLine7.Length -1);
					dataLine8 = dataLine8.Substring(0,dataLine8.Length -1);
					dataLine9 = dataLine9.Substring(0,dataLine9.Length -1);
					dataLine10 = dataLine10.Substring(0,dataLine10.Length -1);

					// The layout written here is the one ImportData parses: header, width, height,
					// division flag, then the eight data rows in the same order.
					string data = "#WhichSide Data#\n"
								+dataLine0+dataLine1+dataLine2
					+dataLine3+"\n"+dataLine4+"\n"+dataLine5+"\n"+dataLine6+"\n"+dataLine7+"\n"+dataLine8+"\n"+dataLine9+"\n"+
					dataLine10+"\n";
					byte[] data3 = enc.GetBytes(data);
					gz.Write(data3, 0, data3.Length );
					// lastFile and saveData change only after the compressed bytes are written.
					lastFile = fname;
					saveData = true;
				}
				catch( Exception )
				{
					// A write failure is reported and returns false; lastFile and saveData are not
					// updated.
					CustomMessageBox.Show(this, "", "書き込みに失敗しました", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
					return false;
				}
				finally
				{
					//閉じる
					gz.Close();
					fs.Close();
					// Tool strip item 1 is the one ButtonEnable disables when saveData is true.
					if(toolStripButton[1].Enabled == true)
						toolStripButton[1].Enabled = false;
				}
			}
			catch( Exception )
			{
				// The file could not be opened or closed: reported the same way.
				CustomMessageBox.Show(this, "", "書き込みに失敗しました", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				return false;
			}
			return true;
		}

		//ボタンの状態を更新
		private void ButtonEnable()
		{
			changeDimension = false;
			// isAllFill turns false as soon as any cell is empty.
			bool isAllFill = true;
			// This becomes true as soon as any non-read-only cell holds text.
			bool isEntered = false;
			for( int i = 0; i < gridDimensionX*gridDimensionY; i++ ) {
				if( textBox[i].Text.Equals(string.Empty) )
					isAllFill = false;
				else
				{
					if( isReadOnly[i] == false )
						isEntered = true;
				}
				// Once an empty cell and an entered cell have both been seen, neither flag can
				// change, so the scan stops.
				if( isAllFill == false && isEntered == true)
					break;
			}

			buttonEnabled.Clear();
			// In placeMode 3 or 4, buttons above 6 are always allowed, 6 needs an entered cell, 5
			// is refused only in mode 4 after entry, and 3 and 4 need an empty cell; buttons 0 to
			// 2 are allowed in every mode.
			for( int i = button.Length-1; i >= 0; i-- ) {
				if(placeMode == 3 || placeMode == 4)
				{
					if( i > 6 )
						buttonEnabled.Add(i);
					else if(i == 6)
					{
						if( isEntered == true )
							buttonEnabled.Add(i);
					}else if(i == 5)
					{
						if( placeMode != 4 || isEntered == false )
							buttonEnabled.Add(i);
					}else if( i < 5 && i > 2 && isAllFill == false)
						buttonEnabled.Add(i);
				}
				if( i < 3 )
					buttonEnabled.Add(i);
				// EnableButtons runs on every pass, so the enabled state is reapplied as the list
				// grows.
				EnableButtons();
				if(placeMode == 3)
					button[3].Focus();
			}
			//toolStrip enable
			for( int i = 0; i < toolStripButton.Length; i++ )
			{
				// Items below 5 or above 9 are enabled, except item 1, which stays off while the
				// puzzle is saved or placeMode is negative.
				if(i < 5 || i > 9 )
				{
					toolStripButton[i].Enabled = true;
					if( i == 1 )
						if( saveData == true || placeMode < 0 )
							toolStripButton[i].Enabled = false;
				}else if( i == 5 )
				{
					// Item 5 ends up enabled exactly when cvCount is at least 0.
					if(placeMode == 3 & isAllFill == true)
						toolStripButton[i].Enabled = true;
					toolStripButton[i].Enabled = cvCount >= 0;
				}else if( placeMode != 4 && i == 6 )
				{
					// Outside mode 4, item 6 follows redoCount against the history length, and is
					// turned off when the grid has gaps and cvCount already sits on the last
					// history entry.
					if( isAllFill == true )
						toolStripButton[i].Enabled = redoCount < cvData.Count-1;
					else
					if(cvCount == cvData.Count-1)
						toolStripButton[i].Enabled = false;
					else
						toolStripButton[i].Enabled = redoCount < cvData.Count-1;

				}else if((placeMode == 3) && (i == 7) && (isAllFill == false))
						toolStripButton[i].Enabled = true;
				else if((placeMode == 3) && (i == 8) && (currentIndex >= 0))
					toolStripButton[i].Enabled = textBox[currentIndex].Text.Equals(string.Empty);
				else
					toolStripButton[i].Enabled = false;
			}

			toolStripComboBox1.Enabled = true;
			groupBox1.Enabled = true;
			groupBox2.Enabled = false;
			radioButton1.Enabled = true;
			radioButton2.Enabled = true;
			if( orgDimension == 9 && gridDimensionY == gridDimensionX )
				checkBox1.Enabled = true;

			// Clears the wait cursor that ImportData sets while the solver runs.
			if(this.Cursor == Cursors.WaitCursor)
				this.Cursor = Cursors.Arrow;
			changeDimension = true;
		}

		//ボタンのEnable設定
		private void EnableButtons()
		{
			for( int i = button.Length-1; i >= 0; i-- ) {
				if(buttonEnabled.IndexOf(i) != -1)
				{
					// Buttons at index button.Length-9+orgDimension and above stay disabled even
					// when listed, so with orgDimension 7 the last two buttons are always off.
					if(i >= button.Length-9+orgDimension)
						button[i].Enabled = false;
					else
						button[i].Enabled = true;
				}
				else
					button[i].Enabled = false;
			}
		}

		//タイマー
		private void timer1_Tick(object sender, EventArgs e)
		{
			timeCount++;
			// The display changes every fourth tick and shows timeCount / 4 as seconds.
			if( timeCount % 4 == 0 ) {
				//経過時間格納用配列
				int[] work = { timeCount / 4 % 60, timeCount / 4 / 60 % 60, timeCount / 4 / 60 / 60 };
				string[] temp = new string [4];
				for (int i = 0; i < 3; i++) {
					temp[i] = work[i] < 10 ? "0"+work[i].ToString() : work[i].ToString();
				}
				temp[3] = string.Format( "{0}:{1}:{2}", temp[2], temp[1], temp[0] );
				// Invoke runs the label update through setStatusLabelDelegate on the form's UI
				// thread; flag 2 selects the second status label.
				this.Invoke( setStatusLabelDelegate, new object[] { 2, temp[3] } );
			}
		}

		//タイマーセット
		private void EnableTimer( bool enable )
		{
			// Enabling always restarts the count from zero, even if the timer is already running.
			if( enable ) {
				timeCount = 0;
				if( timer1.Enabled == false )
					timer1.Start();
			} else {
				// Stopping a timer that is not running changes nothing; otherwise the last elapsed
				// time is kept with a label in front of it.
				if( timer1.Enabled == true ) {
					timer1.Stop();
					if(toolStripStatusLabel2.Text.Equals(string.Empty) == false)
						SetStatusLabel( 2, string.Format( "所要時間: {0}", toolStripStatusLabel2.Text ) );
					SetStatusLabel( 1, "" );
				}
			}
		}

		//選択された状態の表示
		private void SelectTextBox( int index, bool select )
		{
			// A negative index means no cell is selected, so nothing is drawn.
			if(index < 0) {
				return;
			}
			if( select ) {
				// A selected cell is drawn with its colours inverted; in placeMode 1 it is
				// editable whatever isReadOnly says.
				if( placeMode >= 0 )
				{
					textBox[index].BackColor =  selectColor;
					textBox[index].ForeColor = orgBackColor;
				}
				if( placeMode == 1 )
					textBox[index].ReadOnly = false;
				else
					textBox[index].ReadOnly = isReadOnly[index];
				textBox[index].Focus();
				currentIndex = index;
			} else
			{
				if( placeMode >= 0 ) {
					// In placeMode 1 the back colour follows the content: an empty cell becomes 0
					// and a filled cell becomes pattern cell 1.
					if(placeMode == 1)
						backColor[index] = textBox[index].Text.Equals(string.Empty) ? 0 : 1;
					if(backColor[index] == 0)
					textBox[index].BackColor = orgBackColor;
					else
					if(backColor[index] == 1)
					textBox[index].BackColor = ptrnBackColor;

					// Text colour is restored only for non-empty cells: foreColor 0 black, 1 dark,
					// any other value highlight.
					if( textBox[index].Text.Equals(string.Empty) == false )
					{
						Color tempColor;
						if( foreColor[index] == 0 )
							tempColor = colorBlack;
						else if( foreColor[index] == 1 )
							tempColor = colorDarkDark;
						else
							tempColor = highlightColor;
						textBox[index].ForeColor = tempColor;
					}
				}
			}
		}

		//ステータスラベルのテキストをセットする
		public void SetStatusLabel( int flags, string str )
		{
			// Flag 1 sets the first label; any other value sets the second.
			if(flags == 1)
				toolStripStatusLabel1.Text = str;
			else
				toolStripStatusLabel2.Text = str;
		}

		//ページ設定
		private void OnSetPage()
		{
			PageSetupDialog setPage = new PageSetupDialog();
			setPage.AllowMargins = true;
			setPage.AllowOrientation = true;
			setPage.AllowPaper = true;
			setPage.ShowNetwork = false;	//ネットワークボタンを消す
			setPage.PageSettings = new PageSettings();
			setPage.PageSettings.PaperSize = paperSize;
			setPage.PageSettings.Landscape = landScape;
			// The stored margins are scaled, rounded and multiplied by 10 before the dialog sees
			// them: 100 gives 25.4, then 25, then 250.
			setPage.PageSettings.Margins.Left = (int)Math.Round(leftMargin * 0.254) * 10;
			setPage.PageSettings.Margins.Right = (int)Math.Round(rightMargin * 0.254) * 10;
			setPage.PageSettings.Margins.Top = (int)Math.Round(topMargin * 0.254) * 10;
			setPage.PageSettings.Margins.Bottom = (int)Math.Round(bottomMargin * 0.254) * 10;

			if( setPage.ShowDialog() == DialogResult.OK ) {
				// The values chosen in the dialog are stored unscaled.
				leftMargin = setPage.PageSettings.Margins.Left;
				rightMargin = setPage.PageSettings.Margins.Right;
				topMargin = setPage.PageSettings.Margins.Top;
				bottomMargin = setPage.PageSettings.Margins.Bottom;
				paperSize = setPage.PageSettings.PaperSize;
				paperKind = paperSize.Kind;
				landScape = setPage.PageSettings.Landscape;
			}
		}

		//印刷プレビューと印刷の処理を一つにまとめる
		private void OnPrint( int flags )
		{
			// Flag 0 shows a print preview and flag 1 a print dialog; other values build the
			// document but show nothing.
			if( flags == 0 ) {
				previewDlg = new PrintPreviewDialog();
				previewDlg.ClientSize = new Size( (int)formWidth, (int)formHeight );
			} else if( flags == 1 ) {
				printDlg = new PrintDialog();
			}

			PrintDocument prn = new PrintDocument();
			// Stored margins are divided by 2.54 and truncated: 250 becomes 98.
			prn.DefaultPageSettings.Margins.Left = (int)(leftMargin / 2.54);
			prn.DefaultPageSettings.Margins.Right = (int)(rightMargin / 2.54);
			prn.DefaultPageSettings.Margins.Top = (int)(topMargin / 2.54);
			prn.DefaultPageSettings.Margins.Bottom = (int)(bottomMargin / 2.54);
			prn.DefaultPageSettings.PaperSize = paperSize;
			prn.DefaultPageSettings.Landscape = landScape;
			prn.PrintPage += new PrintPageEventHandler( PrintCanvas );

			if( flags == 0 ) {
				previewDlg.Document = prn;
				previewDlg.ShowDialog();
			} else if( flags == 1 ) {
				printDlg.Document = prn;
				printDlg.AllowSomePages = true;
				printDlg.UseEXDialog = true;	//拡張スタイルの印刷ダイアログを使用する

				//必要に応じてnullチェック
				if( prn == null ) MessageBox.Show( this, "null" );
				if( printDlg == null ) MessageBox.Show( this, "pnull" );

				// The page is printed only after the user confirms the print dialog.
				if( printDlg.ShowDialog() == DialogResult.OK ) {
					prn.Print();
				}
			}
		}

		//キャンバスの印刷
		private void PrintCanvas( object sender, PrintPageEventArgs e )
		{
			//キャンバスの原点を設定
			Point Origin = new Point((int)(leftMargin * 0.72f), (int)(topMargin * 0.72f));
			// gr is shared with DrawArrow, so it must point at the page graphics before the arrows
			// are drawn.
			gr = e.Graphics;
			DrawArrow(new Point(Origin.X+22, Origin.Y+75));

			Pen myBoder = new Pen(Color.Black, 1f);
			for( int i = 0; i < textBox.Length; i++ ) {
				// Cells follow the row-major order of the arrays; with a width of 9, cell 10 is
				// column 1, row 1, drawn at 20 + (cellSize + 15) across.
				int x = i % gridDimensionX;
				int y = i / gridDimensionX;
				int sx = 20 + (cellSize + 15) * x;
				int sy = 73 + (cellSize + 15) * y;

				SolidBrush myBrush;
				if( backColor[i] == 0 ) {
					myBrush = new SolidBrush(orgBackColor);
					// The fill sits one pixel inside the border drawn below; a back colour of 2 is
					// filled in lavender.
					gr.FillRectangle( myBrush, new System.Drawing.Rectangle(new Point(Origin.X + sx + 1, Origin.Y + sy + 1), new Size(cellSize, cellSize)) );
					myBrush.Dispose();
				}
				if( backColor[i] == 1 ) {
					myBrush = new SolidBrush(ptrnBackColor);
					gr.FillRectangle( myBrush, new System.Drawing.Rectangle(new Point(Origin.X + sx + 1, Origin.Y + sy + 1), new Size(cellSize, cellSize)) );
					myBrush.Dispose();
				}
				if( backColor[i] == 2 ) {
					myBrush = new SolidBrush(Color.Lavender);
					gr.FillRectangle( myBrush, new System.Drawing.Rectangle(new Point(Origin.X + sx + 1, Origin.Y + sy + 1), new Size(cellSize, cellSize)) );
					myBrush.Dispose();
				}

				gr.DrawRectangle( myBoder, new System.Drawing.Rectangle(new Point(Origin.X + sx, Origin.Y + sy), new Size(cellSize, cellSize)) );
				if( textBox[i].Text.Equals(string.Empty) == false ) {
					Color tempColor;
					if( foreColor[i] == 0 )
						tempColor = colorBlack;
					else if( foreColor[i] == 1 )
						tempColor = colorDarkDark;
					else
						tempColor = highlightColor;

					SizeF size = gr.MeasureString( currentData[x, y], textBox[0].Font );
					myBrush = new SolidBrush(tempColor);
					// MeasureString centres the cell text within the cellSize square.
					gr.DrawString( currentData[x, y], textBox[0].Font, myBrush, new PointF(Origin.X + sx + (cellSize - size.Width) / 2, Origin.Y + sy + (cellSize - size.Height) / 2) );
					myBrush.Dispose();
				}
			}
			myBoder.Dispose();
			// The whole grid fits on a single page.
			e.HasMorePages = false;
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit dispose, before the base
			// form cleans up.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
