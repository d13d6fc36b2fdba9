/*
 * Tests for the Home and Viewer forms that reach their private fields and methods by reflection
 * and find buttons by their text. Each test gets a new random folder under the temp path as the
 * current directory, so the relative info.txt that Home reads and writes lives there. Modal
 * dialogs would block the test, so with_dialog uses a WinForms timer, which ticks inside the
 * dialog's own message loop, to find the new form and answer it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

namespace RadiologyViewer.Tests
{
    public class HomeTests : IDisposable
    {
        private readonly string dir;

        public HomeTests()
        {
            // The folder is also the current directory, so every relative "info.txt" in these
            // tests means the file inside it.
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
        }

        public void Dispose()
        {
            // Leaves the folder before the recursive delete, so it is no longer the process's
            // current directory when it is removed.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(dir, true);
        }

        private static T field<T>(object form, string name)
        {
            // GetField gives null for an unknown name, so a misspelt field fails here with a
            // NullReferenceException, and a wrong T fails the cast.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static object call(object form, string name, params object[] args)
        {
            return form.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        private static string[] entries(Home home)
        {
            // Items come back as shown, for example "1| Knee01", with the number before the bar.
            return field<ListBox>(home, "listBox1").Items.Cast<string>().ToArray();
        }

        private static void click(Control form, string text)
        {
            // Single throws unless exactly one button in the whole tree has this text, so the text
            // must be unique within the form, nested panels included.
            Button button = all_controls(form).OfType<Button>().Single(b => b.Text == text);
            button.PerformClick();
        }

        private static Control[] all_controls(Control parent)
        {
            // Depth first: each child is followed by all of its own descendants.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(all_controls(c))).ToArray();
        }

        // Runs open, which shows a modal dialog, and hands that dialog to answer; the dialog is closed after.
        private static void with_dialog(Action open, Action<Form> answer)
        {
            // Forms open before the call are excluded, so the first visible form that is new
            // counts as the dialog.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            ExceptionDispatchInfo failure = null;
            bool answered = false;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !before.Contains(f));
                if (dialog == null)
                    return;
                // Stopped before answer runs, because answer may itself open a modal loop in which
                // further ticks would hand the same dialog over again.
                timer.Stop();
                answered = true;
                // An exception thrown inside a timer tick would go to the WinForms thread
                // exception handling rather than to the test, so it is captured here and rethrown
                // once open returns, with its stack trace kept.
                try { answer(dialog); }
                catch (Exception ex) { failure = ExceptionDispatchInfo.Capture(ex); }
                // Closing the dialog ends its modal loop so open can return; it is skipped when
                // answer already closed it.
                if (dialog.Visible)
                    dialog.Close();
            };
            timer.Start();
            try { open(); }
            finally { timer.Dispose(); }
            if (failure != null)
                failure.Throw();
            // If open showed no modal dialog it returns at once and the timer never finds a form,
            // so answered stays false.
            Assert.True(answered, "no dialog opened");
        }

        private Home start(params string[] info)
        {
            // The lines alternate label and folder, so four lines give two entries; Home is built
            // afterwards so it reads them.
            File.WriteAllLines("info.txt", info);
            Home home = new Home();
            home.Show();
            return home;
        }

        [Fact]
        public void Start_shows_the_saved_list()
        {
            using (Home home = start("Knee01", "/scans/knee", "Chest2", "/scans/chest"))
            {
                Assert.Equal(new[] { "1| Knee01", "2| Chest2" }, entries(home));
                Assert.False(field<Panel>(home, "panelLabel").Visible);
            }
        }

        [Fact]
        public void Add_Folder_rejects_a_spaced_label_then_lists_the_folder()
        {
            using (Home home = start())
            {
                // Preset so that answering the folder dialog with OK selects the test folder.
                field<FolderBrowserDialog>(home, "folderBrowserDialog1").SelectedPath = dir;
                with_dialog(() => click(home, "Add Folder"), dialog => click(dialog, "OK"));
                Panel panel = field<Panel>(home, "panelLabel");
                Assert.True(panel.Visible);
                Assert.False(field<Button>(home, "buttonView").Enabled);

                // A label containing a space brings up a message, keeps the panel open and lists
                // nothing.
                field<TextBox>(home, "textBoxName").Text = "Knee 01";
                with_dialog(() => click(panel, "OK"), message => click(message, "OK"));
                Assert.True(panel.Visible);
                Assert.Empty(entries(home));

                field<TextBox>(home, "textBoxName").Text = "Knee01";
                click(panel, "OK");
                Assert.False(panel.Visible);
                Assert.Equal(new[] { "1| Knee01" }, entries(home));
                Assert.Equal(0, field<ListBox>(home, "listBox1").SelectedIndex);
                Assert.True(field<Button>(home, "buttonView").Enabled);
            }
            // A new Home built without start reads the info.txt saved above, proving the entry was
            // written to disk.
            using (Home again = new Home())
            {
                Assert.Equal(new[] { "1| Knee01" }, entries(again));
            }
            Assert.Equal(new[] { "Knee01", dir }, File.ReadAllLines("info.txt"));
        }

        [Fact]
        public void Delete_removes_the_selected_entry_only_on_Yes()
        {
            using (Home home = start("Knee01", "/scans/knee", "Chest2", "/scans/chest", "Hand3", "/scans/hand"))
            {
                // With No all three entries stay; with Yes the first goes and the rest are
                // renumbered from 1 in both the list and the file.
                field<ListBox>(home, "listBox1").SelectedIndex = 0;
                with_dialog(() => click(home, "Delete"), question => click(question, "No"));
                Assert.Equal(3, entries(home).Length);

                with_dialog(() => click(home, "Delete"), question => click(question, "Yes"));
                Assert.Equal(new[] { "1| Chest2", "2| Hand3" }, entries(home));
                Assert.Equal(new[] { "Chest2", "/scans/chest", "Hand3", "/scans/hand" }, File.ReadAllLines("info.txt"));
            }
        }

        [Fact]
        public void Rename_relabels_the_selected_entry_and_keeps_its_folder()
        {
            using (Home home = start("Knee01", "/scans/knee", "Chest2", "/scans/chest"))
            {
                field<ListBox>(home, "listBox1").SelectedIndex = 0;
                // Rename prefills the text box with the current label, and only the label line
                // changes in the file.
                click(home, "Rename");
                TextBox name = field<TextBox>(home, "textBoxName");
                Assert.Equal("Knee01", name.Text);
                name.Text = "LeftKnee";
                click(field<Panel>(home, "panelLabel"), "OK");
                Assert.Equal(new[] { "1| LeftKnee", "2| Chest2" }, entries(home));
                Assert.Equal(new[] { "LeftKnee", "/scans/knee", "Chest2", "/scans/chest" }, File.ReadAllLines("info.txt"));
            }
        }

        [Fact]
        public void Exit_ends_the_program_and_the_list_comes_back_in_order()
        {
            File.WriteAllLines("info.txt", new[] { "Knee01", "/scans/knee", "Chest2", "/scans/chest" });
            // If Exit never ends the message loop, the five-second fallback sets exited to false
            // and closes Home, so the test fails instead of hanging.
            bool exited = true;
            using (Home home = new Home())
            using (Timer fallback = new Timer { Interval = 5000 })
            {
                // Shown fires once the form is on screen inside Application.Run, so Exit is
                // clicked from within the running loop.
                home.Shown += (s, e) => click(home, "Exit");
                fallback.Tick += (s, e) => { exited = false; home.Close(); };
                fallback.Start();
                Application.Run(home);
            }
            Assert.True(exited);
            using (Home again = new Home())
            {
                Assert.Equal(new[] { "1| Knee01", "2| Chest2" }, entries(again));
            }
        }

        [Fact]
        public void Entry_numbers_and_labels_follow_the_rules()
        {
            using (Home home = new Home())
            {
                // The number before the bar is read, "12| Knee01" giving 12, and an empty string
                // gives 0; a label is accepted only when it is not empty and has no space.
                Assert.Equal(12, call(home, "string_to_int", "12| Knee01", false));
                Assert.Equal(0, call(home, "string_to_int", "", false));
                Assert.Equal(true, call(home, "acceptable_name", "Knee01"));
                Assert.Equal(false, call(home, "acceptable_name", ""));
                Assert.Equal(false, call(home, "acceptable_name", "Knee 01"));
            }
        }

        private static void save_image(string path, int width, ImageFormat format)
        {
            // Every image is 10 pixels high, so its width tells which file the viewer is showing.
            using (Bitmap image = new Bitmap(width, 10))
                image.Save(path, format);
        }

        private static Size shown_size(Form viewer)
        {
            return all_controls(viewer).OfType<PictureBox>().Single().Image.Size;
        }

        [Fact]
        public void View_steps_through_the_folders_images_and_returns_home()
        {
            // Sorted by name the images are a (30 wide), b (20) and c (40); notes.txt has no image
            // extension, so the count is 3.
            string folder = Directory.CreateDirectory(Path.Combine(dir, "knee")).FullName;
            save_image(Path.Combine(folder, "a.png"), 30, ImageFormat.Png);
            save_image(Path.Combine(folder, "b.jpg"), 20, ImageFormat.Jpeg);
            save_image(Path.Combine(folder, "c.bmp"), 40, ImageFormat.Bmp);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not an image");
            using (Home home = start("Knee01", folder))
            {
                field<ListBox>(home, "listBox1").SelectedIndex = 0;
                with_dialog(() => click(home, "View!"), viewer =>
                {
                    // While the viewer is up Home is hidden, and it is visible again once
                    // with_dialog has closed the viewer.
                    Assert.False(home.Visible);
                    Assert.Equal("Knee01  1 / 3", viewer.Text);
                    Assert.Equal(30, shown_size(viewer).Width);
                    click(viewer, "Next");
                    Assert.Equal(20, shown_size(viewer).Width);
                    click(viewer, "Next");
                    // This Next comes at the last image and is ignored, so the title stays at 3 /
                    // 3 and the 40-wide image stays shown.
                    click(viewer, "Next");
                    Assert.Equal("Knee01  3 / 3", viewer.Text);
                    Assert.Equal(40, shown_size(viewer).Width);
                    click(viewer, "Previous");
                    Assert.Equal("Knee01  2 / 3", viewer.Text);
                });
                Assert.True(home.Visible);
            }
        }

        [Fact]
        public void Viewer_of_an_empty_folder_shows_no_image()
        {
            // The test folder is still empty here, since no start call wrote info.txt, so the
            // viewer holds no images.
            using (Viewer viewer = new Viewer(dir, "Chest2"))
            {
                viewer.Show();
                // Both clicks leave the position at 0, because 0 is not above 0 and 0 + 1 is not
                // below a count of 0.
                click(viewer, "Previous");
                click(viewer, "Next");
                Assert.Equal("Chest2  0 / 0", viewer.Text);
                Assert.Null(all_controls(viewer).OfType<PictureBox>().Single().Image);
            }
        }
    }
}
