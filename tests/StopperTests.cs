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
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        const string HourLimit = "Újraindítás|A Stopper maximum egy óráig tud menni! Újraindítja?";
        const string ClearLaps = "Lenullázza?|Le szeretné nullázni az eltárolt részidőket?";

        readonly Stopper form = new Stopper();

        public StopperTests()
        {
            form.Show();
            Button("buttonnull").PerformClick();
        }

        public void Dispose()
        {
            Timer.Enabled = false;
            form.Dispose();
        }

        Button Button(string name) => (Button)form.Controls[name];

        ListBox.ObjectCollection Laps => ((ListBox)form.Controls["listBoxtarol"]).Items;

        /// <summary>The time as the three labels show it, in the lap format mm:ss,hh.</summary>
        string Display => form.Controls["labelperc"].Text + ":" + form.Controls["labelmp"].Text + "," + form.Controls["labelszazad"].Text;

        Timer Timer => (Timer)typeof(Stopper).GetField("timerszamol", Private).GetValue(form);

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
        void Tick(int times = 1)
        {
            MethodInfo onTick = typeof(Timer).GetMethod("OnTick", Private);
            for (int i = 0; i < times; i++)
            {
                onTick.Invoke(Timer, new object[] { EventArgs.Empty });
            }
        }

        void Set(string field, object value) => typeof(Stopper).GetField(field, Private).SetValue(form, value);

        /// <summary>Starts the watch at 59:59 with a = 97, so the next tick reaches the hour.</summary>
        void StartAtHourLimit()
        {
            Set("a", 97.0);
            Set("b", 59);
            Set("c", 59);
            Button("buttonindit").PerformClick();
        }

        [Fact]
        public void StartPauseContinue_FromButtonAndMenu()
        {
            Button start = Button("buttonindit");
            Assert.False(Button("buttonir").Enabled);
            foreach (Action press in new Action[] { start.PerformClick, Item("Menü", "Fájl", "Indítás").PerformClick })
            {
                Assert.Equal("Indít", start.Text);
                press();
                Assert.Equal("Stop", start.Text);
                Assert.True(Timer.Enabled);
                Assert.True(Button("buttonir").Enabled);
                Tick(2);
                press();
                Assert.Equal("Folytat", start.Text);
                Assert.False(Timer.Enabled);
                press();
                Assert.Equal("Stop", start.Text);
                Assert.True(Timer.Enabled);
                Assert.Equal("00:00,02", Display);
                Button("buttonnull").PerformClick();
            }
        }

        [Fact]
        public void Tick_CountsHundredthsAndCarries()
        {
            Tick();
            Assert.Equal("00:00,01", Display);
            Tick(8);
            Assert.Equal("00:00,09", Display);
            Tick(41);
            Assert.Equal("00:00,51", Display);  // 50 scaled by Q
            Tick(47);
            Assert.Equal("00:00,99", Display);  // 97 scaled by Q
            Tick();
            Assert.Equal("00:01,00", Display);

            Set("a", 97.0);
            Set("b", 10);
            Tick();
            Assert.Equal("00:11,00", Display);

            Set("a", 97.0);
            Set("b", 59);
            Set("c", 10);
            Tick();
            Assert.Equal("11:00,00", Display);
        }

        [Fact]
        public void Lap_RecordsDisplayedTimeNumberedFromOne()
        {
            Button lap = Button("buttonir");
            Button("buttonindit").PerformClick();
            Tick(3);
            lap.PerformClick();
            Tick(95);
            lap.PerformClick();
            Assert.Equal(new object[] { "1. 00:00,03", "2. 00:01,00" }, Laps.Cast<object>());

            Button("buttonnull").PerformClick();
            Assert.True(lap.Enabled);
            lap.PerformClick();
            Assert.Equal(new object[] { "1. 00:00,00" }, Laps.Cast<object>());
            Assert.False(lap.Enabled);
        }

        [Fact]
        public void Reset_FromButtonAndBothMenus()
        {
            foreach (Action reset in new Action[] { Button("buttonnull").PerformClick, Item("Menü", "Fájl", "Nullázás").PerformClick, Item("Nulláz").PerformClick })
            {
                Button("buttonindit").PerformClick();
                Set("b", 5);
                Set("c", 2);
                Tick(10);
                Button("buttonir").PerformClick();
                reset();
                Assert.False(Timer.Enabled);
                Assert.Equal("Indít", Button("buttonindit").Text);
                Assert.Equal("00:00,00", Display);
                Assert.Empty(Laps);
                Tick();
                Assert.Equal("00:00,01", Display);
                Button("buttonir").PerformClick();
                Assert.Equal("1. 00:00,01", Laps[0]);
            }
        }

        [Fact]
        public void HourLimit_YesClearsEverythingAndRunsOn()
        {
            foreach (bool withLap in new[] { false, true })
            {
                StartAtHourLimit();
                if (withLap)
                {
                    Button("buttonir").PerformClick();
                }
                using (var boxes = new MessageBoxes(DialogResult.Yes))
                {
                    Tick();
                    Assert.Equal(new[] { HourLimit }, boxes.Seen);
                }
                Assert.True(Timer.Enabled);
                Assert.Equal("Stop", Button("buttonindit").Text);
                Assert.Equal("00:00,00", Display);
                Assert.Empty(Laps);
                Button("buttonir").PerformClick();
                Assert.Equal("1. 00:00,00", Laps[0]);
                Button("buttonnull").PerformClick();
            }
        }

        [Fact]
        public void HourLimit_NoResetsAndAsksAboutRecordedLaps()
        {
            StartAtHourLimit();
            using (var boxes = new MessageBoxes(DialogResult.No))
            {
                Tick();
                Assert.Equal(new[] { HourLimit }, boxes.Seen);
            }
            Assert.False(Timer.Enabled);
            Assert.Equal("Indít", Button("buttonindit").Text);
            Assert.Equal("00:00,00", Display);

            foreach (DialogResult clear in new[] { DialogResult.No, DialogResult.Yes })
            {
                StartAtHourLimit();
                Button("buttonir").PerformClick();
                using (var boxes = new MessageBoxes(DialogResult.No, clear))
                {
                    Tick();
                    Assert.Equal(new[] { HourLimit, ClearLaps }, boxes.Seen);
                }
                Assert.False(Timer.Enabled);
                Assert.Equal("Indít", Button("buttonindit").Text);
                Assert.Equal("00:00,00", Display);
                Assert.Equal(clear == DialogResult.Yes ? 0 : 1, Laps.Count);
            }
        }

        [Fact]
        public void HelpMenus_ShowTheirMessages()
        {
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
                form.BeginInvoke(new Action(() =>
                {
                    Item("Menü", "Fájl", "Kilépés").PerformClick();
                    openAfterNo = form.Visible;
                    Item("Menü", "Fájl", "Kilépés").PerformClick();
                }));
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
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is Stopper) && f.Visible && f.DialogResult == DialogResult.None);
                if (box == null)
                {
                    return;
                }
                Seen.Add(box.Text + "|" + box.GetType().GetField("msgbox_text", Private).GetValue(box));
                DialogResult answer = answers.Dequeue();
                box.Controls.OfType<Button>().First(button => button.Text == answer.ToString()).PerformClick();
            }

            public void Dispose()
            {
                timer.Dispose();
                Assert.Empty(answers);
            }
        }
    }
}
