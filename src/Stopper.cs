/*
 * A Windows Forms stopwatch that counts minutes, seconds and 98 steps per second, shows them in
 * three labels and keeps a numbered list of lap times. A 9 ms timer calls timerszamol_Tick, which
 * compares the step count with a Stopwatch and calls Leptet until the two agree, so the display
 * follows elapsed time rather than the tick count. The start button and the Indítás menu item both
 * switch the timer and the Stopwatch together through the startstop flag. The reset button and
 * both reset menu items clear the counters, labels, laps and numbering. After an hour, Leptet
 * stops the count and asks whether to restart.
 */
namespace Stopperet_a_Quadaro
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Threading;

    /// <summary>
    /// Main stopwatch form. Hundredths are held in szazad, seconds in mp, minutes in perc, and the
    /// next lap number in sorszam; startstop is true while the timer is not running.
    /// </summary>
    public class Stopper : Form
    {
        /// <summary>
        /// Lap button; it starts disabled and is enabled each time the count is started.
        /// </summary>
        private Button buttonir;
        private Button buttonnull;
        private Button buttonindit;
        private Label labelszazad;
        private Label labelvalaszto;
        private Label labelmp;
        private Label labelvalasztoperc;
        private Label labelperc;
        /// <summary>
        /// Lap entries in the order they were recorded; cleared on every full reset.
        /// </summary>
        private ListBox listBoxtarol;
        private System.Windows.Forms.Timer timerszamol;
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuItem11;
        private MenuItem menuItem12;
        private MenuItem menuItem16;
        private MenuItem menuItem17;
        private MenuItem menuItem18;
        private MenuItem menuItem13;
        private MenuItem menuItem14;
        private MenuItem menuItem15;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// These are static, so seconds, minutes and lap numbering are shared by every Stopper
        /// instance, while szazad and startstop belong to each form.
        /// </summary>
        static int mp = 0;
        static int perc = 0;
        /// <summary>
        /// sorszam is 1 exactly when no lap has been recorded since the last clear, and Leptet uses
        /// that to decide whether to ask about clearing laps.
        /// </summary>
        static int sorszam = 1;
        /// <summary>
        /// Spreads the 0 to 97 step count over roughly 0 to 99 on screen; for example 97 * 1.020 =
        /// 98.94 is shown as 99.
        /// </summary>
        static double szorzo = 1.020;
        double szazad = 0;
        bool startstop = true;
        /// <summary>
        /// Measures the running time since the last reset, so the count follows the clock and not
        /// the number of timer ticks.
        /// </summary>
        System.Diagnostics.Stopwatch eltelt = new System.Diagnostics.Stopwatch();

        public Stopper()
        {
            // Creates the controls and wires the timer, button and menu handlers; the handlers
            // rely on these fields, so it has to run before any of them.
            InitializeComponent();
        }

        /// <summary>
        /// On each timer tick, takes as many steps as the measured running time calls for, 98 to a
        /// second, however often the timer actually ticks.
        /// </summary>
        private void timerszamol_Tick(object sender, EventArgs e)
        {
            // Steps until the total count reaches the elapsed milliseconds scaled by 98/1000 with
            // integer division. For example, at 2500 ms the target is 245, and the loop stops at
            // mp = 2, szazad = 49, because 2 * 98 + 49 = 245.
            while ((perc * 60 + mp) * 98 + szazad < eltelt.ElapsedMilliseconds * 98 / 1000)
            {
                // Leptet redraws the labels on every step, so a tick that catches up several steps
                // redraws several times.
                Leptet(sender, e);
            }
        }

        /// <summary>
        /// Advances the count by one step, a 98th of a second. szazad runs from 0 to 97, so one
        /// displayed second is 98 steps. At the end the three labels are redrawn, zero-padded to
        /// two digits.
        /// </summary>
        private void Leptet(object sender, EventArgs e)
        {
            // Only at 97 does the carry into seconds happen, so szazad never exceeds 97.
            if (szazad != 97)
            {
                szazad++;
            }
            else
            {
                // Seconds carry into minutes at 59 rather than after it, so mp stays within 0 to
                // 59.
                if (mp != 59)
                {
                    szazad = 0;
                    mp++;
                }
                else
                {
                    // Setting -1 and then incrementing leaves mp at 0 after a minute carry.
                    mp = -1;
                    perc++;

                    szazad = 0;
                    mp++;
                    // perc reaches 60 only after a full hour, which is the limit this counter
                    // supports.
                    if (perc > 59)
                    {
                        // sorszam above 1 means laps exist, so this branch's No path also asks
                        // whether to clear them.
                        if (sorszam != 1)
                        {
                            // The timer is disabled before the modal dialog, because the dialog
                            // keeps processing messages and further ticks would otherwise step the
                            // count while it waits.
                            timerszamol.Enabled = false;
                            startstop = true;
                            buttonindit.Text = "Megállítva";
                            DialogResult valasz = MessageBox.Show("A Stopper maximum egy óráig tud menni! Újraindítja?", "Újraindítás", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            switch (valasz)
                            {
                                case DialogResult.Yes:

                                    szazad = 0;
                                    mp = 0;
                                    perc = 0;
                                    this.labelmp.Text = "00";
                                    this.labelszazad.Text = "00";
                                    this.labelperc.Text = "00";
                                    timerszamol.Enabled = true;
                                    // Restart zeroes and restarts the Stopwatch. Without it the
                                    // tick loop would compare the zeroed count with an hour of
                                    // elapsed time and step straight back to the limit.
                                    eltelt.Restart();
                                    startstop = false;
                                    buttonindit.Text = "Stop";
                                    this.listBoxtarol.Items.Clear();
                                    // A restart always discards the laps, so numbering begins
                                    // again at 1.
                                    sorszam = 1;
                                    break;

                                case DialogResult.No:

                                    timerszamol.Enabled = false;
                                    // Reset stops and zeroes the Stopwatch, so the next start
                                    // counts from 00:00,00.
                                    eltelt.Reset();
                                    startstop = true;
                                    szazad = 0;
                                    mp = 0;
                                    perc = 0;
                                    this.labelmp.Text = "00";
                                    this.labelszazad.Text = "00";
                                    this.labelperc.Text = "00";
                                    buttonindit.Text = "Indít";

                                    // A second question lets the user keep the recorded laps after
                                    // declining the restart.
                                    DialogResult nullaz = MessageBox.Show("Le szeretné nullázni az eltárolt részidőket?", "Lenullázza?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                                    switch (nullaz)
                                    {
                                        case DialogResult.Yes:
                                            this.listBoxtarol.Items.Clear();
                                            sorszam = 1;
                                            break;

                                        case DialogResult.No:
                                            break;
                                    }

                                    break;
                            }
                        }
                        else
                        {

                            // No laps are stored here, so the No path below resets the count
                            // without asking about laps.
                            timerszamol.Enabled = false;
                            startstop = true;
                            buttonindit.Text = "Megállítva";

                            DialogResult valasz = MessageBox.Show("A Stopper maximum egy óráig tud menni! Újraindítja?", "Újraindítás", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                            switch (valasz)
                            {
                                case DialogResult.Yes:

                                    szazad = 0;
                                    mp = 0;
                                    perc = 0;
                                    this.labelmp.Text = "00";
                                    this.labelszazad.Text = "00";
                                    this.labelperc.Text = "00";
                                    timerszamol.Enabled = true;
                                    eltelt.Restart();
                                    startstop = false;
                                    buttonindit.Text = "Stop";
                                    this.listBoxtarol.Items.Clear();
                                    sorszam = 1;
                                    break;

                                case DialogResult.No:

                                    timerszamol.Enabled = false;
                                    eltelt.Reset();
                                    startstop = true;
                                    szazad = 0;
                                    mp = 0;
                                    perc = 0;
                                    this.labelmp.Text = "00";
                                    this.labelszazad.Text = "00";
                                    this.labelperc.Text = "00";
                                    buttonindit.Text = "Indít";
                                    break;
                            }
                        }
                    }
                }
            }

            // Values below 10 are padded and shown unscaled. From 10 upward the szorzo scaling applies,
            // so the shown hundredths are not always the raw count.
            if (szazad < 10)
            {
                this.labelszazad.Text = "0" + Convert.ToString(szazad);
            }
            else
            {
                // Convert.ToInt32 rounds to the nearest integer. For example, a count of 50 gives
                // 51 and a count of 10 gives 10.2, shown as 10.
                this.labelszazad.Text = Convert.ToString(Convert.ToInt32(szazad * szorzo));
            }

            // Seconds and minutes are shown as counted, without scaling.
            if (mp < 10)
            {
                this.labelmp.Text = "0" + Convert.ToString(mp);
            }
            else
            {
                this.labelmp.Text = Convert.ToString(mp);
            }

            if (perc < 10)
            {
                this.labelperc.Text = "0" + Convert.ToString(perc);
            }
            else
            {
                this.labelperc.Text = Convert.ToString(perc);
            }
        }

        /// <summary>
        /// Toggles between running and paused. Pausing keeps szazad, mp and perc, so the next press
        /// continues from the same time. Starting also enables the lap button.
        /// </summary>
        private void buttonindit_Click(object sender, EventArgs e)
        {
            // Pausing stops the Stopwatch but keeps its elapsed time, so after a resume the tick
            // loop takes no steps for the paused period.
            if (startstop == false)
            {
                timerszamol.Enabled = false;
                eltelt.Stop();
                startstop = true;
                buttonindit.Text = "Folytat";
            }
            else
            {
                if (startstop == true)
                {
                    timerszamol.Enabled = true;
                    // Start continues from the elapsed time the Stopwatch has kept, which matches
                    // the preserved counters.
                    eltelt.Start();
                    startstop = false;
                    buttonindit.Text = "Stop";
                    // The lap button is enabled here and disabled only through buttonir_Click
                    // after a reset.
                    buttonir.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Full reset: stops both timers, zeroes the counters and labels, restores the start
        /// caption, and clears laps and numbering.
        /// </summary>
        private void buttonnull_Click(object sender, EventArgs e)
        {
            timerszamol.Enabled = false;
            eltelt.Reset();
            startstop = true;
            szazad = 0;
            mp = 0;
            perc = 0;
            this.labelmp.Text = "00";
            this.labelszazad.Text = "00";
            this.labelperc.Text = "00";
            buttonindit.Text = "Indít";
            listBoxtarol.Items.Clear();
            sorszam = 1;
        }

        /// <summary>
        /// Records the currently displayed time as a numbered lap in the form "n. mm:ss,hh". The
        /// text is read from the labels, so it matches the screen, including the szorzo scaling.
        /// </summary>
        private void buttonir_Click(object sender, EventArgs e)
        {
            // After a reset the start button reads "Indít". This press still records an entry, but
            // it then disables the lap button until the next start.
            if (buttonindit.Text == "Indít")
            {
                buttonir.Enabled = false;
            }

            // For example, with sorszam 3 and labels "01", "05" and "42", the entry is "3.
            // 01:05,42".
            this.listBoxtarol.Items.Add(Convert.ToString(sorszam) + ". " + this.labelperc.Text + ":" + this.labelmp.Text +
                      "," + this.labelszazad.Text );
            sorszam++;
        }

        /// <summary>
        /// Exits the application only after a Yes in the confirmation dialog; No leaves everything
        /// running.
        /// </summary>
        private void menuItem18_Click(object sender, EventArgs e)
        {
            switch (MessageBox.Show("Biztosan ki szeretne lépni a programból?", "Kilépés", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))
            {
                case DialogResult.Yes:
                    System.Windows.Forms.Application.Exit();
                    break;

                case DialogResult.No:
                    break;
            }
        }

        /// <summary>
        /// The Nullázás menu item does the same full reset as the reset button.
        /// </summary>
        private void menuItem17_Click(object sender, EventArgs e)
        {
            timerszamol.Enabled = false;
            eltelt.Reset();
            startstop = true;
            szazad = 0;
            mp = 0;
            perc = 0;
            this.labelmp.Text = "00";
            this.labelszazad.Text = "00";
            this.labelperc.Text = "00";
            buttonindit.Text = "Indít";
            listBoxtarol.Items.Clear();
            sorszam = 1;
        }

        /// <summary>
        /// The Indítás menu item toggles exactly like the start button, including enabling the lap
        /// button on start.
        /// </summary>
        private void menuItem16_Click(object sender, EventArgs e)
        {
            if (startstop == false)
            {
                timerszamol.Enabled = false;
                eltelt.Stop();
                startstop = true;
                buttonindit.Text = "Folytat";
            }
            else
            {
                if (startstop == true)
                {
                    timerszamol.Enabled = true;
                    eltelt.Start();
                    startstop = false;
                    buttonindit.Text = "Stop";
                    buttonir.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows the usage help text.
        /// </summary>
        private void menuItem13_Click(object sender, EventArgs e)
        {
            MessageBox.Show("A program az Indít gombbal indítható el. Indítás után a részidő gombbal lehet az aktuális időt a gombok alatti mezőbe írni! A Megállít gomb megnyomására a stopper megáll, majd ennek a gombnak az ismételt megnyomására a megállítás pillanatától folytatja a számolást! A Nulláz gomb megnyomásakor a beírt értékek kitörlődnek, és a stopper is lenullázódik! A Nulláz gomb menetközbeni lenyomásakor a stopper megáll.");
        }

        /// <summary>
        /// Shows the fixed about text.
        /// </summary>
        private void menuItem14_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Stopper Verzió: 1.0b\n Készítette: Minta Péter Példa Főiskola mérnökinformatikus hallgató \n PDA-ra optimalizálta: Próba Anna Példa Főiskola mérnök informatikushallgató");
        }

        /// <summary>
        /// Shows the fixed support text.
        /// </summary>
        private void menuItem15_Click(object sender, EventArgs e)
        {
            MessageBox.Show("fejleszto.egy@mail.example\n fejleszto.ketto@mail.example");
        }

        /// <summary>
        /// The top-level Nulláz menu item does the same full reset as the reset button.
        /// </summary>
        private void menuItem2_Click_1(object sender, EventArgs e)
        {
            timerszamol.Enabled = false;
            eltelt.Reset();
            startstop = true;
            szazad = 0;
            mp = 0;
            perc = 0;
            this.labelmp.Text = "00";
            this.labelszazad.Text = "00";
            this.labelperc.Text = "00";
            buttonindit.Text = "Indít";
            listBoxtarol.Items.Clear();
            sorszam = 1;
        }

        /// <summary>
        /// Disposes the component container, if one was created, before the base form releases its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and event wiring. The timer ticks every 9 ms but starts disabled, and
        /// the lap button starts disabled too. The menu holds a Fájl submenu (start, reset, exit),
        /// a Súgó submenu (help, about, support) and a top-level reset item. The form's Menu is set
        /// to mainMenu1, and KeyPreview is enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.timerszamol = new System.Windows.Forms.Timer();
            this.buttonir = new Button();
            this.buttonnull = new Button();
            this.buttonindit = new Button();
            this.labelszazad = new Label();
            this.labelvalaszto = new Label();
            this.labelmp = new Label();
            this.labelvalasztoperc = new Label();
            this.labelperc = new Label();
            this.listBoxtarol = new ListBox();
            this.mainMenu1 = new MainMenu();
            this.menuItem1 = new MenuItem();
            this.menuItem11 = new MenuItem();
            this.menuItem16 = new MenuItem();
            this.menuItem17 = new MenuItem();
            this.menuItem18 = new MenuItem();
            this.menuItem12 = new MenuItem();
            this.menuItem13 = new MenuItem();
            this.menuItem14 = new MenuItem();
            this.menuItem15 = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.SuspendLayout();
            // 
            // timerszamol
            // 
            this.timerszamol.Interval = 9;
            this.timerszamol.Tick += new EventHandler(this.timerszamol_Tick);
            // 
            // buttonir
            // 
            this.buttonir.Enabled = false;
            this.buttonir.ForeColor = SystemColors.ActiveBorder;
            this.buttonir.Location = new Point(23, 133);
            this.buttonir.Name = "buttonir";
            this.buttonir.Size = new Size(74, 20);
            this.buttonir.TabIndex = 5;
            this.buttonir.Text = "Részidő";
            this.buttonir.Click += new EventHandler(this.buttonir_Click);
            // 
            // buttonnull
            // 
            this.buttonnull.ForeColor = SystemColors.ActiveBorder;
            this.buttonnull.Location = new Point(133, 133);
            this.buttonnull.Name = "buttonnull";
            this.buttonnull.Size = new Size(87, 20);
            this.buttonnull.TabIndex = 6;
            this.buttonnull.Text = "Nulláz";
            this.buttonnull.Click += new EventHandler(this.buttonnull_Click);
            // 
            // buttonindit
            // 
            this.buttonindit.ForeColor = SystemColors.ActiveBorder;
            this.buttonindit.Location = new Point(52, 90);
            this.buttonindit.Name = "buttonindit";
            this.buttonindit.Size = new Size(134, 24);
            this.buttonindit.TabIndex = 7;
            this.buttonindit.Text = "Indít";
            this.buttonindit.Click += new EventHandler(this.buttonindit_Click);
            // 
            // labelszazad
            // 
            this.labelszazad.Font = new Font("Bookman Old Style", 18F, FontStyle.Bold | FontStyle.Italic);
            this.labelszazad.ForeColor = Color.DarkRed;
            this.labelszazad.Location = new Point(171, 40);
            this.labelszazad.Name = "labelszazad";
            this.labelszazad.Size = new Size(49, 47);
            this.labelszazad.Text = "00";
            // 
            // labelvalaszto
            // 
            this.labelvalaszto.Font = new Font("Bookman Old Style", 24F, FontStyle.Bold);
            this.labelvalaszto.ForeColor = Color.DarkRed;
            this.labelvalaszto.Location = new Point(146, 30);
            this.labelvalaszto.Name = "labelvalaszto";
            this.labelvalaszto.Size = new Size(19, 35);
            this.labelvalaszto.Text = ":";
            // 
            // labelmp
            // 
            this.labelmp.Font = new Font("Bookman Old Style", 18F, FontStyle.Bold | FontStyle.Italic);
            this.labelmp.ForeColor = Color.DarkRed;
            this.labelmp.Location = new Point(103, 40);
            this.labelmp.Name = "labelmp";
            this.labelmp.Size = new Size(50, 47);
            this.labelmp.Text = "00";
            // 
            // labelvalasztoperc
            // 
            this.labelvalasztoperc.Font = new Font("Bookman Old Style", 24F, FontStyle.Bold);
            this.labelvalasztoperc.ForeColor = Color.DarkRed;
            this.labelvalasztoperc.Location = new Point(79, 30);
            this.labelvalasztoperc.Name = "labelvalasztoperc";
            this.labelvalasztoperc.Size = new Size(18, 35);
            this.labelvalasztoperc.Text = ":";
            // 
            // labelperc
            // 
            this.labelperc.Font = new Font("Bookman Old Style", 18F, FontStyle.Bold | FontStyle.Italic);
            this.labelperc.ForeColor = Color.DarkRed;
            this.labelperc.Location = new Point(36, 40);
            this.labelperc.Name = "labelperc";
            this.labelperc.Size = new Size(50, 47);
            this.labelperc.Text = "00";
            // 
            // listBoxtarol
            // 
            this.listBoxtarol.BackColor = Color.RoyalBlue;
            this.listBoxtarol.Font = new Font("Comic Sans MS", 12F, FontStyle.Bold);
            this.listBoxtarol.ForeColor = Color.Yellow;
            this.listBoxtarol.Location = new Point(23, 159);
            this.listBoxtarol.Name = "listBoxtarol";
            this.listBoxtarol.Size = new Size(197, 90);
            this.listBoxtarol.TabIndex = 8;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuItem11);
            this.menuItem1.MenuItems.Add(this.menuItem12);
            this.menuItem1.Text = "Menü";
            // 
            // menuItem11
            // 
            this.menuItem11.MenuItems.Add(this.menuItem16);
            this.menuItem11.MenuItems.Add(this.menuItem17);
            this.menuItem11.MenuItems.Add(this.menuItem18);
            this.menuItem11.Text = "Fájl";
            // 
            // menuItem16
            // 
            this.menuItem16.Text = "Indítás";
            this.menuItem16.Click += new EventHandler(this.menuItem16_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Text = "Nullázás";
            this.menuItem17.Click += new EventHandler(this.menuItem17_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Text = "Kilépés";
            this.menuItem18.Click += new EventHandler(this.menuItem18_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.MenuItems.Add(this.menuItem13);
            this.menuItem12.MenuItems.Add(this.menuItem14);
            this.menuItem12.MenuItems.Add(this.menuItem15);
            this.menuItem12.Text = "Súgó";
            // 
            // menuItem13
            // 
            this.menuItem13.Text = "Súgó";
            this.menuItem13.Click += new EventHandler(this.menuItem13_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Text = "Névjegy";
            this.menuItem14.Click += new EventHandler(this.menuItem14_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Text = "Support";
            this.menuItem15.Click += new EventHandler(this.menuItem15_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Nulláz";
            this.menuItem2.Click += new EventHandler(this.menuItem2_Click_1);
            // 
            // Stopper
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.FromArgb(0, 128, 255);
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this.listBoxtarol);
            this.Controls.Add(this.labelperc);
            this.Controls.Add(this.labelvalasztoperc);
            this.Controls.Add(this.labelmp);
            this.Controls.Add(this.labelvalaszto);
            this.Controls.Add(this.labelszazad);
            this.Controls.Add(this.buttonindit);
            this.Controls.Add(this.buttonnull);
            this.Controls.Add(this.buttonir);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "Stopper";
            this.Text = "Stopper";
            this.ResumeLayout(false);
        }
    }
}
