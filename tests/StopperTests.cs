/*
 * Runs xUnit tests on the Stopper form by clicking its buttons and menu items, raising its timer's
 * Tick, and reading or writing its private members by reflection, then checking the three time
 * labels and the lap list. Each test builds a fresh form in the constructor and disposes it
 * afterwards, and the assembly attribute keeps tests from running side by side, since they share
 * the form's static counters. Message boxes are answered by the nested MessageBoxes helper while a
 * click or step that opens one is still running, so each call returns only after its box has been
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Stopperet_a_Quadaro.Tests
{
    /// <summary>
    /// Drives the real Stopper form through its own buttons, menu items and timer. Each test gets a
    /// new shown form, reset first because seconds, minutes and lap numbers are static.
    /// </summary>
    public class StopperTests : IDisposable
    {
        /// <summary>
        /// Static as well as instance members are included, so the same flags reach both the form's
        /// instance fields and its static counters.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Expected message boxes are written as caption and text joined by a bar, the same form in
        /// which MessageBoxes records them.
        /// </summary>
        const string HourLimit = "Újraindítás|A Stopper maximum egy óráig tud menni! Újraindítja?";
        const string ClearLaps = "Lenullázza?|Le szeretné nullázni az eltárolt részidőket?";

        readonly Stopper form = new Stopper();

        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own form.
        /// </summary>
        public StopperTests()
        {
            form.Show();
            // Clicking reset first clears counters left behind by an earlier test, because they
            // outlive the form.
            Button("buttonnull").PerformClick();
        }

        public void Dispose()
        {
            // The timer is stopped before disposal so that no tick reaches a disposed form.
            Timer.Enabled = false;
            form.Dispose();
        }

        Button Button(string name) => (Button)form.Controls[name];

        ListBox.ObjectCollection Laps => ((ListBox)form.Controls["listBoxtarol"]).Items;

        /// <summary>The time as the three labels show it, in the lap format mm:ss,hh.</summary>
        string Display => form.Controls["labelperc"].Text + ":" + form.Controls["labelmp"].Text + "," + form.Controls["labelszazad"].Text;

        Timer Timer => (Timer)typeof(Stopper).GetField("timerszamol", Private).GetValue(form);

        /// <summary>
        /// Walks the menu one level per text: the first text picks a top-level item of the form's
        /// menu, and each later one picks a child of the item before it. First throws if a text is
        /// missing, and the path must not be empty or the final cast fails.
        /// </summary>
        MenuItem Item(params string[] path)
        {
            Menu menu = form.Menu;
            foreach (string text in path)
            {
                menu = menu.MenuItems.Cast<MenuItem>().First(item => item.Text == text);
            }
            return (MenuItem)menu;
        }

        /// <summary>Raises the timer's own Tick event, as the running timer does.</summary>
        void Tick() => typeof(Timer).GetMethod("OnTick", Private).Invoke(Timer, new object[] { EventArgs.Empty });

        /// <summary>Takes counting steps of a 98th of a second, as a tick does once that much time has run.</summary>
        void Step(int times = 1)
        {
            MethodInfo step = typeof(Stopper).GetMethod("Leptet", Private);
            for (int i = 0; i < times; i++)
            {
                // The handler is called directly, with the form's timer as sender, so each call is
                // exactly one counting step and takes no wall-clock time.
                step.Invoke(form, new object[] { Timer, EventArgs.Empty });
            }
        }

        void Set(string field, object value) => typeof(Stopper).GetField(field, Private).SetValue(form, value);

        /// <summary>Starts the watch, lets 150 ms run, and sets 59:59 with szazad = 97, so the next step reaches the hour.</summary>
        void StartAtHourLimit()
        {
            Button("buttonindit").PerformClick();
            // The pause lets real time pass, so if a restart did not restart the measured time, a
            // later AssertTickCountsFromZero would see at least 15 hundredths and fail.
            System.Threading.Thread.Sleep(150);
            // Setting szazad to 97.0 means the next step completes a second; with mp and perc at
            // 59 that carry reaches the hour.
            Set("szazad", 97.0);
            Set("mp", 59);
            Set("perc", 59);
        }

        /// <summary>A tick right after the watch (re)starts shows less than a tenth of a second.</summary>
        void AssertTickCountsFromZero()
        {
            Tick();
            // Only the first digit of the hundredths is checked, which allows for the short real
            // time between the restart and the tick.
            Assert.StartsWith("00:00,0", Display);
        }

        [Fact]
        public void StartPauseContinue_FromButtonAndMenu()
        {
            Button start = Button("buttonindit");
            Assert.False(Button("buttonir").Enabled);
            // The same sequence runs once for the button and once for the menu item, so both must
            // behave alike.
            foreach (Action press in new Action[] { start.PerformClick, Item("Menü", "Fájl", "Indítás").PerformClick })
            {
                Assert.Equal("Indít", start.Text);
                press();
                Assert.Equal("Stop", start.Text);
                Assert.True(Timer.Enabled);
                Assert.True(Button("buttonir").Enabled);
                // After 300 ms running, a pause of 300 ms and then a resume, the tick should show
                // about 30 hundredths. The range 30 to 49 accepts scheduling delay but rejects the
                // roughly 60 that counting the pause would give.
                System.Threading.Thread.Sleep(300);
                Tick();
                press();
                Assert.Equal("Folytat", start.Text);
                Assert.False(Timer.Enabled);
                System.Threading.Thread.Sleep(300);
                press();
                Assert.Equal("Stop", start.Text);
                Assert.True(Timer.Enabled);
                Tick();
                Assert.StartsWith("00:00,", Display);  // the running time, without the pause
                Assert.InRange(int.Parse(form.Controls["labelszazad"].Text), 30, 49);
                // Resetting at the end of each pass puts the button back to its starting text for
                // the next pass.
                Button("buttonnull").PerformClick();
            }
        }

        [Fact]
        public void Tick_CountsHundredthsAndCarries()
        {
            // One step shows 01 and nine show 09, but 50 steps show 51 and 97 show 99. The 98th
            // step carries to one second.
            Step();
            Assert.Equal("00:00,01", Display);
            Step(8);
            Assert.Equal("00:00,09", Display);
            Step(41);
            Assert.Equal("00:00,51", Display);  // 50 scaled by szorzo
            Step(47);
            Assert.Equal("00:00,99", Display);  // 97 scaled by szorzo
            Step();
            Assert.Equal("00:01,00", Display);

            // With szazad at 97.0, one step carries into the seconds, so mp 10 becomes 11. With mp
            // at 59 the carry goes on into perc.
            Set("szazad", 97.0);
            Set("mp", 10);
            Step();
            Assert.Equal("00:11,00", Display);

            Set("szazad", 97.0);
            Set("mp", 59);
            Set("perc", 10);
            Step();
            Assert.Equal("11:00,00", Display);
        }

        [Fact]
        public void Lap_RecordsDisplayedTimeNumberedFromOne()
        {
            Button lap = Button("buttonir");
            Button("buttonindit").PerformClick();
            // Three steps give the first lap 00:00,03, and 95 more make 98 steps, the one second
            // shown by the second lap.
            Step(3);
            lap.PerformClick();
            Step(95);
            lap.PerformClick();
            Assert.Equal(new object[] { "1. 00:00,03", "2. 00:01,00" }, Laps.Cast<object>());

            Button("buttonnull").PerformClick();
            // After reset the lap button is still enabled for one press. That press records the
            // zero time, numbered from 1 again, and then disables the button.
            Assert.True(lap.Enabled);
            lap.PerformClick();
            Assert.Equal(new object[] { "1. 00:00,00" }, Laps.Cast<object>());
            Assert.False(lap.Enabled);
        }

        [Fact]
        public void Reset_FromButtonAndBothMenus()
        {
            // Each pass runs the same scenario through a different reset: the button, the reset
            // item under the File menu, or the top-level reset item.
            foreach (Action reset in new Action[] { Button("buttonnull").PerformClick, Item("Menü", "Fájl", "Nullázás").PerformClick, Item("Nulláz").PerformClick })
            {
                Button("buttonindit").PerformClick();
                System.Threading.Thread.Sleep(150);
                Set("mp", 5);
                Set("perc", 2);
                Step(10);
                Button("buttonir").PerformClick();
                reset();
                Assert.False(Timer.Enabled);
                Assert.Equal("Indít", Button("buttonindit").Text);
                Assert.Equal("00:00,00", Display);
                Assert.Empty(Laps);
                Button("buttonindit").PerformClick();
                // After a reset the watch must start counting from zero again, both on the display
                // and in the first lap.
                AssertTickCountsFromZero();
                Button("buttonir").PerformClick();
                Assert.StartsWith("1. 00:00,0", (string)Laps[0]);
                reset();
            }
        }

        [Fact]
        public void HourLimit_YesClearsEverythingAndRunsOn()
        {
            foreach (bool withLap in new[] { false, true })
            {
                StartAtHourLimit();
                // The second pass records a lap before the limit. Answering Yes must clear that
                // lap without asking a second question.
                if (withLap)
                {
                    Button("buttonir").PerformClick();
                }
                using (var boxes = new MessageBoxes(DialogResult.Yes))
                {
                    Step();
                    Assert.Equal(new[] { HourLimit }, boxes.Seen);
                }
                Assert.True(Timer.Enabled);
                Assert.Equal("Stop", Button("buttonindit").Text);
                Assert.Equal("00:00,00", Display);
                Assert.Empty(Laps);
                Button("buttonir").PerformClick();
                // After the restart, lap numbering starts again at 1.
                Assert.Equal("1. 00:00,00", Laps[0]);
                AssertTickCountsFromZero();
                Button("buttonnull").PerformClick();
            }
        }

        [Fact]
        public void HourLimit_NoResetsAndAsksAboutRecordedLaps()
        {
            // With no laps recorded, answering No stops and resets the watch, and only the single
            // hour-limit box appears.
            StartAtHourLimit();
            using (var boxes = new MessageBoxes(DialogResult.No))
            {
                Step();
                Assert.Equal(new[] { HourLimit }, boxes.Seen);
            }
            Assert.False(Timer.Enabled);
            Assert.Equal("Indít", Button("buttonindit").Text);
            Assert.Equal("00:00,00", Display);
            Button("buttonindit").PerformClick();
            AssertTickCountsFromZero();
            Button("buttonnull").PerformClick();

            foreach (DialogResult clear in new[] { DialogResult.No, DialogResult.Yes })
            {
                StartAtHourLimit();
                Button("buttonir").PerformClick();
                // With a lap recorded, answering No leads to a second box asking whether to clear
                // the laps. That answer decides whether the one lap is kept.
                using (var boxes = new MessageBoxes(DialogResult.No, clear))
                {
                    Step();
                    Assert.Equal(new[] { HourLimit, ClearLaps }, boxes.Seen);
                }
                Assert.False(Timer.Enabled);
                Assert.Equal("Indít", Button("buttonindit").Text);
                Assert.Equal("00:00,00", Display);
                Assert.Equal(clear == DialogResult.Yes ? 0 : 1, Laps.Count);
                Button("buttonindit").PerformClick();
                AssertTickCountsFromZero();
                Button("buttonnull").PerformClick();
            }
        }

        [Fact]
        public void HelpMenus_ShowTheirMessages()
        {
            // Each of the three help items opens one box, answered with OK. Their captions are
            // empty, which is why the recorded strings begin with the bar.
            using (var boxes = new MessageBoxes(DialogResult.OK, DialogResult.OK, DialogResult.OK))
            {
                Item("Menü", "Súgó", "Súgó").PerformClick();
                Item("Menü", "Súgó", "Névjegy").PerformClick();
                Item("Menü", "Súgó", "Support").PerformClick();
                Assert.StartsWith("|A program az Indít gombbal indítható el.", boxes.Seen[0]);
                Assert.StartsWith("|Stopper Verzió: 1.0b", boxes.Seen[1]);
                Assert.Equal("|fejleszto.egy@mail.example\n fejleszto.ketto@mail.example", boxes.Seen[2]);
            }
        }

        [Fact]
        public void Exit_AsksFirstAndEndsTheApplicationOnYes()
        {
            bool openAfterNo = false;
            using (var boxes = new MessageBoxes(DialogResult.No, DialogResult.Yes))
            {
                // The clicks are queued with BeginInvoke, so they run inside the message loop that
                // Application.Run starts below. The first exit is answered No and must leave the
                // form open, and the second is answered Yes.
                form.BeginInvoke(new Action(() =>
                {
                    Item("Menü", "Fájl", "Kilépés").PerformClick();
                    openAfterNo = form.Visible;
                    Item("Menü", "Fájl", "Kilépés").PerformClick();
                }));
                // Run returns only when the application's message loop ends, which happens after
                // the second exit is confirmed.
                Application.Run(form);
                Assert.Equal("Kilépés|Biztosan ki szeretne lépni a programból?", boxes.Seen[1]);
            }
            Assert.True(openAfterNo);
            Assert.False(form.Visible);
        }

        /// <summary>
        /// Answers each message box the form opens with the next of the given answers, clicking the
        /// box's own button by its text, and records each box as "caption|text".
        /// </summary>
        sealed class MessageBoxes : IDisposable
        {
            readonly Queue<DialogResult> answers;
            /// <summary>
            /// This is a Windows Forms timer, so Answer runs on the UI thread, fired by the message
            /// loop that a modal box runs while it is open. The 10 ms interval lets a box be
            /// answered soon after it appears.
            /// </summary>
            readonly Timer timer = new Timer { Interval = 10 };
            public readonly List<string> Seen = new List<string>();

            public MessageBoxes(params DialogResult[] answers)
            {
                this.answers = new Queue<DialogResult>(answers);
                timer.Tick += Answer;
                timer.Start();
            }

            void Answer(object sender, EventArgs e)
            {
                // The box to answer is any other visible open form whose DialogResult is still
                // None, which skips the Stopper itself and a box already clicked but not yet
                // closed. If nothing matches, this tick does nothing.
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Stopper) && f.Visible && f.DialogResult == DialogResult.None);
                if (box == null)
                {
                    return;
                }
                // The text is read from the box's msgbox_text field by reflection and stored after
                // the caption and a bar.
                Seen.Add(box.Text + "|" + box.GetType().GetField("msgbox_text", Private).GetValue(box));
                // Dequeue throws if more boxes appear than answers were given.
                DialogResult answer = answers.Dequeue();
                // The button is found by matching its text to the answer's enum name, for example
                // Yes or OK.
                box.Controls.OfType<Button>().First(button => button.Text == answer.ToString()).PerformClick();
            }

            public void Dispose()
            {
                // Stopping the timer first keeps it from answering boxes opened later by other
                // code.
                timer.Dispose();
                // Leftover answers mean an expected box never appeared, so the test fails.
                Assert.Empty(answers);
            }
        }
    }
}
