namespace WhichSide {
  public partial class Form1 : System.Windows.Forms.Form {
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();

      // ツールストリップ
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.toolStripButton = new System.Windows.Forms.ToolStripButton[ 12 ];
      for( int nn = 0; nn < toolStripButton.Length; nn++ ) { toolStripButton[ nn ] = new System.Windows.Forms.ToolStripButton(); }
      this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
      #region ステータス
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
      #endregion ステータス

      // ボタン
      this.button = new System.Windows.Forms.Button[ 17 ];
      for( int nn = 0; nn < button.Length; nn++ ) { button[ nn ] = new System.Windows.Forms.Button(); }
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.radioButton1 = new System.Windows.Forms.RadioButton();
      this.radioButton2 = new System.Windows.Forms.RadioButton();
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.checkBox = new System.Windows.Forms.CheckBox[ 6 ];
      for( int nn = 0; nn < checkBox.Length; nn++ ) { checkBox[ nn ] = new System.Windows.Forms.CheckBox(); }
      this.canvas = new System.Windows.Forms.PictureBox();
      this.timer1 = new System.Windows.Forms.Timer(this.components);

      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();

      // ***** toolStrip1 *****
      this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
      this.toolStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
        this.toolStripButton[ 0 ]          /* 読込データ          */,
        this.toolStripButton[ 1 ]          /* 書出データ          */,
        this.toolStripSeparator1          /*                     */,
        this.toolStripButton[ 2 ]          /* ページ設定          */,
        this.toolStripButton[ 3 ]          /* 印刷プレビュー      */,
        this.toolStripButton[ 4 ]          /* 印刷                */,
        this.toolStripSeparator2          /*                     */,
        this.toolStripButton[ 5 ]          /* 元に戻す            */,
        this.toolStripButton[ 6 ]          /* やり直す            */,
        this.toolStripSeparator3          /*                     */,
        this.toolStripButton[ 7 ]          /* 次候補              */,
        this.toolStripButton[ 8 ]          /* ヒント              */,
        this.toolStripSeparator4          /*                     */,
        this.toolStripButton[ 9 ]          /* 中止                */,
        this.toolStripComboBox1           /* ヒントマスの数      */,
        this.toolStripButton[ 10 ]         /* ヘルプ              */,
        this.toolStripButton[ 11 ]         /* 終了                */
      } );
      this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip1.AutoSize = true;
      this.toolStrip1.Location = new System.Drawing.Point( 0, 0 );
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.TabIndex = 0;
      this.toolStrip1.Text = "toolStrip1";

      // 読込データ
      this.toolStripButton[ 0 ].Image = ((System.Drawing.Image)(resources.GetObject("読込ToolStripMenuItem.Image")));
      this.toolStripButton[ 0 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 0 ].Name = "toolStripButton0";
      this.toolStripButton[ 0 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 0 ].ToolTipText = "データ読込";
      this.toolStripButton[ 0 ].Click += new System.EventHandler( this.読込ToolStripMenuItem_Click );

      // 書出データ
      this.toolStripButton[ 1 ].Image = ((System.Drawing.Image)(resources.GetObject("保存ToolStripMenuItem.Image")));
      this.toolStripButton[ 1 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 1 ].Name = "toolStripButton1";
      this.toolStripButton[ 1 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 1 ].ToolTipText = "データ保存";
      this.toolStripButton[ 1 ].Enabled = false;
      this.toolStripButton[ 1 ].Click += new System.EventHandler( this.保存ToolStripMenuItem_Click );

      // 単独セパレータ
      this.toolStripSeparator1.Name = "toolStripSeparator1";

      // ページ設定
      this.toolStripButton[ 2 ].Image = ((System.Drawing.Image)(resources.GetObject("ページ設定ToolStripMenuItem.Image")));
      this.toolStripButton[ 2 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 2 ].Name = "toolStripButton2";
      this.toolStripButton[ 2 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 2 ].ToolTipText = "ページ設定";
      this.toolStripButton[ 2 ].Click += new System.EventHandler( this.ページ設定ToolStripMenuItem_Click );

      // 印刷プレビュー
      this.toolStripButton[ 3 ].Image = ((System.Drawing.Image)(resources.GetObject("プレビューToolStripMenuItem.Image")));
      this.toolStripButton[ 3 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 3 ].Name = "toolStripButton3";
      this.toolStripButton[ 3 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 3 ].ToolTipText = "印刷プレビュー";
      this.toolStripButton[ 3 ].Click += new System.EventHandler( this.プレビューToolStripMenuItem_Click );

      // 印刷
      this.toolStripButton[ 4 ].Image = ((System.Drawing.Image)(resources.GetObject("印刷ToolStripMenuItem.Image")));
      this.toolStripButton[ 4 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 4 ].Name = "toolStripButton4";
      this.toolStripButton[ 4 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 4 ].ToolTipText = "印刷";
      this.toolStripButton[ 4 ].Click += new System.EventHandler( this.印刷ToolStripMenuItem_Click );

      // 単独セパレータ
      this.toolStripSeparator2.Name = "toolStripSeparator2";

      // 元に戻す
      this.toolStripButton[ 5 ].Image = ((System.Drawing.Image)(resources.GetObject("元に戻るToolStripMenuItem.Image")));
      this.toolStripButton[ 5 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 5 ].Name = "toolStripButton5";
      this.toolStripButton[ 5 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 5 ].ToolTipText = "元に戻る";
      this.toolStripButton[ 5 ].Enabled = false;
      this.toolStripButton[ 5 ].Click += new System.EventHandler( this.toolStripButton5_Click );

      // やり直す
      this.toolStripButton[ 6 ].Image = ((System.Drawing.Image)(resources.GetObject("やり直しToolStripMenuItem.Image")));
      this.toolStripButton[ 6 ].ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton[ 6 ].Name = "toolStripButton6";
      this.toolStripButton[ 6 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 6 ].ToolTipText = "やり直し";
      this.toolStripButton[ 6 ].Enabled = false;
      this.toolStripButton[ 6 ].Click += new System.EventHandler( this.toolStripButton6_Click );

      // 単独セパレータ
      this.toolStripSeparator3.Name = "toolStripSeparator3";

      // 次候補
      this.toolStripButton[ 7 ].Image = ((System.Drawing.Image)(resources.GetObject("次候補ToolStripMenuItem.Image")));
      this.toolStripButton[ 7 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 7 ].Name = "toolStripButton7";
      this.toolStripButton[ 7 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 7 ].ToolTipText = "次候補";
      this.toolStripButton[ 7 ].Enabled = false;
      this.toolStripButton[ 7 ].Click += new System.EventHandler( this.toolStripButton7_Click );

      // ヒント
      this.toolStripButton[ 8 ].Image = ((System.Drawing.Image)(resources.GetObject("ヒントToolStripMenuItem.Image")));
      this.toolStripButton[ 8 ].ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton[ 8 ].Name = "toolStripButton8";
      this.toolStripButton[ 8 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 8 ].ToolTipText = "ヒント";
      this.toolStripButton[ 8 ].Click += new System.EventHandler( this.toolStripButton8_Click );

      // 単独セパレータ
      this.toolStripSeparator4.Name = "toolStripSeparator4";

      // 中止
      this.toolStripButton[ 9 ].Image = ((System.Drawing.Image)(resources.GetObject("中止ToolStripMenuItem.Image")));
      this.toolStripButton[ 9 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 9 ].Name = "toolStripButton9";
      this.toolStripButton[ 9 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 9 ].ToolTipText = "中止";
      this.toolStripButton[ 9 ].Enabled = false;
      this.toolStripButton[ 9 ].Click += new System.EventHandler( this.toolStripButton9_Click );

      // ヒントマスの数
      this.toolStripComboBox1.Items.AddRange( this.toolStripComboBox1_choices );
      this.toolStripComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.toolStripComboBox1.MaxDropDownItems = 4;
      this.toolStripComboBox1.Name = "toolStripComboBox1";
      this.toolStripComboBox1.Size = new System.Drawing.Size( 90, 25 );
      this.toolStripComboBox1.Text = "ヒントマスの数";
      this.toolStripComboBox1.ToolTipText = "ヒントマスの数";
      this.toolStripComboBox1.Enabled = true;
      this.toolStripComboBox1.SelectedIndex = -1;
      this.toolStripComboBox1.SelectedIndexChanged += new System.EventHandler( this.toolStripComboBox1_SelectedIndexChanged );

      // ヘルプ
      this.toolStripButton[ 10 ].Image = ((System.Drawing.Image)(resources.GetObject("ヘルプToolStripMenuItem.Image")));
      this.toolStripButton[ 10 ].ImageTransparentColor = System.Drawing.Color.White;
      this.toolStripButton[ 10 ].Name = "toolStripButton10";
      this.toolStripButton[ 10 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 10 ].ToolTipText = "ヘルプ";
      this.toolStripButton[ 10 ].Click += new System.EventHandler( this.toolStripButton10_Click );

      // 終了
      this.toolStripButton[ 11 ].Image = ((System.Drawing.Image)(resources.GetObject("終了ToolStripMenuItem.Image")));
      this.toolStripButton[ 11 ].ImageTransparentColor = System.Drawing.Color.Magenta;
      this.toolStripButton[ 11 ].Name = "toolStripButton11";
      this.toolStripButton[ 11 ].Size = new System.Drawing.Size( 48, 22 );
      this.toolStripButton[ 11 ].ToolTipText = "終了";
      this.toolStripButton[ 11 ].Click += new System.EventHandler( this.toolStripButton11_Click );

      // ***** timer1 *****
      this.timer1.Interval = 250;   // ミリ秒単位
      this.timer1.Tick += new System.EventHandler( this.timer1_Tick );

      // ***** statusStrip1 *****
      this.statusStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
        this.toolStripStatusLabel1,
        this.toolStripStatusLabel2
      } );
      this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.statusStrip1.AutoSize = true;
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.TabIndex = 22;
      this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
      this.toolStripStatusLabel1.Size = new System.Drawing.Size( 0, 17 );
      this.toolStripStatusLabel2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
      this.toolStripStatusLabel2.Size = new System.Drawing.Size( 0, 17 );

      // ***** button0 *****
      this.button[ 0 ].Text = "自動出題(&A)";
      this.button[ 0 ].Location = new System.Drawing.Point( 87, 478 );
      this.button[ 0 ].Click += new System.EventHandler( this.button0_Click );

      // ***** button1 *****
      this.button[ 1 ].Text = "入力出題(&M)";
      this.button[ 1 ].Location = new System.Drawing.Point( 171, 478 );
      this.button[ 1 ].Click += new System.EventHandler( this.button1_Click );

      // ***** button2 *****
      this.button[ 2 ].Text = "パターン出題(&P)";
      this.button[ 2 ].Location = new System.Drawing.Point( 255, 478 );
      this.button[ 2 ].Click += new System.EventHandler( this.button2_Click );

      // ***** button3 *****
      this.button[ 3 ].Text = "次候補(&E)";
      this.button[ 3 ].Location = new System.Drawing.Point( 57, 512 );
      this.button[ 3 ].Click += new System.EventHandler( this.button3_Click );

      // ***** button4 *****
      this.button[ 4 ].Text = "次解答(&N)";
      this.button[ 4 ].Location = new System.Drawing.Point( 136, 512 );
      this.button[ 4 ].Click += new System.EventHandler( this.button4_Click );

      // ***** button5 *****
      this.button[ 5 ].Text = "全解答(&S)";
      this.button[ 5 ].Location = new System.Drawing.Point( 216, 512 );
      this.button[ 5 ].Click += new System.EventHandler( this.button5_Click );

      // ***** button6 *****
      this.button[ 6 ].Text = "解答クリア(&C)";
      this.button[ 6 ].Location = new System.Drawing.Point( 295, 512 );
      this.button[ 6 ].Click += new System.EventHandler( this.button6_Click );

      // ***** 幅さ任意のボタング╀━(゜ ▽゜;;)━╃グ *****
      for( int ii = 0; ii < button.Length; ii++ ) {
        this.button[ ii ].AutoSize = true;
        this.button[ ii ].Name = $"button{ii}";
        this.button[ ii ].TabIndex = ii + 2;
        this.button[ ii ].UseVisualStyleBackColor = true;
        if( ii >= 7 ) {
          // ボタン[&B],[&1],..,[&9] は等間隔に並べる
          int ss = 85 + 27 * ( ii - 7 );
          this.button[ ii ].Location = new System.Drawing.Point( ss, 39 );
          this.button[ ii ].Width = 21;
          if( ii == 7 ) {
            this.button[ ii ].Text = "&B";
          } else {
            this.button[ ii ].Text = $"&{ii-7}";
          }
          this.button[ ii ].Click += new System.EventHandler( this.button_Click );
        }
        this.Controls.Add( this.button[ ii ] );
      }

      // ***** groupBox1 *****
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.comboBox1);
      this.groupBox1.Location = new System.Drawing.Point(425, 73);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(90, 50);
      this.groupBox1.TabIndex = 6;
      this.groupBox1.TabStop = false;
      this.groupBox1.Enabled = true;
      this.groupBox1.Text = "マスの数(nxn)";
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(10, 22);
      this.label1.Name = "label1";
      this.label1.TabIndex = 4;
      this.label1.Text = "n =";
      this.comboBox1.Items.AddRange(this.comboBox1_items);
      this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
      this.comboBox1.MaxDropDownItems = 5;
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.Location = new System.Drawing.Point(35, 20);
      this.comboBox1.Size = new System.Drawing.Size(40, 25);
      this.comboBox1.Text = "";
      this.comboBox1.Enabled = true;
      this.comboBox1.SelectedIndex = 0;
      this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);

      // ***** radioButton1 *****
      this.radioButton1.AutoSize = true;
      this.radioButton1.Location = new System.Drawing.Point(435, 151);
      this.radioButton1.Name = "radioButton1";
      this.radioButton1.Size = new System.Drawing.Size(35, 16);
      this.radioButton1.TabIndex = 18;
      this.radioButton1.TabStop = true;
      this.radioButton1.Text = $"{this.orgDimension}x{this.orgDimension}パズル";
      this.radioButton1.UseVisualStyleBackColor = true;
      this.radioButton1.Click += new System.EventHandler(this.radioButton1_Click);

      // ***** radioButton2 *****
      this.radioButton2.AutoSize = true;
      this.radioButton2.Location = new System.Drawing.Point(435, 173);
      this.radioButton2.Name = "radioButton2";
      this.radioButton2.Size = new System.Drawing.Size(35, 16);
      this.radioButton2.TabIndex = 19;
      this.radioButton2.TabStop = true;
      this.radioButton2.Text = "１行パズル";
      this.radioButton2.UseVisualStyleBackColor = true;
      this.radioButton2.Click += new System.EventHandler(this.radioButton2_Click);

      // ***** checkBox1 *****
      this.checkBox1.AutoSize = true;
      this.checkBox1.Location = new System.Drawing.Point(435, 200);
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.Size = new System.Drawing.Size(104, 16);
      this.checkBox1.TabIndex = 20;
      this.checkBox1.Text = "3x3ブロック";
      this.checkBox1.UseVisualStyleBackColor = true;
      this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);

      // ***** groupBox2 *****
      checkBox[ 0 ].Text = "左";
      checkBox[ 1 ].Text = "右";
      checkBox[ 2 ].Text = "上";
      checkBox[ 3 ].Text = "下";
      checkBox[ 4 ].Text = "全て付与";
      checkBox[ 5 ].Text = "全て削除";
      for( int ii = 0; ii < checkBox.Length; ii++ ) {
        if( ii < 4 ) { this.checkBox[ ii ].Width = 40; 
        } else       { this.checkBox[ ii ].Width = 100; }
        if     ( ii == 0 ) { this.checkBox[ ii ].Location = new System.Drawing.Point( 10, 50 ); 
        } else if( ii == 1 ) { this.checkBox[ ii ].Location = new System.Drawing.Point( 67, 50 ); 
        } else if( ii == 2 ) { this.checkBox[ ii ].Location = new System.Drawing.Point( 38, 19 ); 
        } else if( ii == 3 ) { this.checkBox[ ii ].Location = new System.Drawing.Point( 38, 79 ); 
        } else if( ii == 4 ) { this.checkBox[ ii ].Location = new System.Drawing.Point( 10, 109 ); 
        } else if( ii == 5 ) { this.checkBox[ ii ].Location = new System.Drawing.Point( 10, 129 ); }
        this.checkBox[ ii ].Enabled = false;
        this.checkBox[ ii ].CheckedChanged += new System.EventHandler( this.checkBox_CheckedChanged );
      }
      for( int ii = 0; ii < checkBox.Length; ii++ ) {
        this.groupBox2.Controls.Add(this.checkBox[ ii ]);
      }
      this.groupBox2.Location = new System.Drawing.Point(425, 250);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(110, 150);
      this.groupBox2.TabIndex = 6;
      this.groupBox2.TabStop = false;
      this.groupBox2.Enabled = false;
      this.groupBox2.Text = "矢印の表示";

      // 呪文？
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size( (int)this.formWidth, (int)this.formHeight );

      // 各種初動だ、ウゴウゴ
      for( int ii = 0; ii < this.button.Length; ii++ ) { this.Controls.Add( this.button[ ii ] ); }
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.checkBox1);
      this.Controls.Add(this.radioButton1);
      this.Controls.Add(this.radioButton2);
      this.Controls.Add(this.groupBox2);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.toolStrip1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "Form1";
      this.Load += new System.EventHandler(this.Form1_Load);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.toolStrip1.ResumeLayout( false );
      this.toolStrip1.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #region デリゲート
    private delegate void ButtonEnableDelegate();
    private delegate void EnableTimerDelegate( bool enable );
    private delegate void FollowGetUnspecCellValuesDelegate( bool specific );
    private delegate void FollowHandMakePuzzleDelegate();
    private delegate void FollowImportDataDelegate();
    private delegate void FollowPlaceNumberDelegate( int flags, System.Collections.Generic.List<System.Drawing.Point> list, int emptycell );
    private delegate void FollowSolveAllDelegate( bool specific, bool isempty, bool doit );
    private delegate void SetStatusLabelDelegate( int flags, string str );
    private delegate void ShowMessageBoxDelegate( string str );
    #endregion デリゲート
  }
}
