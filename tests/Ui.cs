/*
 * Gives each UI test an empty temporary folder and deletes the config and appearance files, then
 * reloads both settings. It starts MainForm in-process and drives it through its menus, controls
 * and modal dialogs. Start records each form so that Dispose can release them before it deletes
 * the folder. The finder helpers walk the control tree through All and throw when a control or
 * item is missing or, for Single, not unique. Answer runs an action that opens modal forms and
 * hands each form, once it is on top, to the next answer in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FastColoredTextBoxNS;
using Xunit;

namespace belneLor.Tests
{
    /// <summary>
    /// Starts each test with no config.xml or appearance.xml and an empty folder of its own, and
    /// drives the program as a user would.
    /// </summary>
    public abstract class UiTest : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance, so no two tests share a folder.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "belneLor-" + Guid.NewGuid().ToString("N"));
        private readonly List<Form> started = new List<Form>();

        protected UiTest()
        {
            Directory.CreateDirectory(Dir);
            // Deleting both files before the reloads makes the settings load as if the program had
            // never run; a missing file raises no error.
            File.Delete(Variables.ConfigFile);
            File.Delete(Variables.AppearanceFile);
            Config.Settings.Reload();
            Config.Appearance.Reload();
        }

        public void Dispose()
        {
            foreach (Form form in started)
                form.Dispose();
            // The delete is recursive, so files written by WriteFile go too; it runs after the
            // forms are disposed.
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// As Main starts the program, with the form shown but no message loop of its own.
        /// </summary>
        protected MainForm Start(params string[] args)
        {
            // The field is static, so it holds for every MainForm built afterwards until another
            // Start sets it.
            MainForm._Args = args;
            MainForm form = new MainForm();
            started.Add(form);
            form.Show();
            // Processes the messages queued by Show, so the form is ready before the test acts on
            // it.
            Application.DoEvents();
            return form;
        }

        protected string WriteFile(string name, string text)
        {
            string path = Path.Combine(Dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        protected static FastColoredTextBox Editor(MainForm form)
        {
            // Single throws unless the form holds exactly one editor as a direct child.
            return form.Controls.OfType<FastColoredTextBox>().Single();
        }

        protected static RichTextBox TextArea(MainForm form)
        {
            return Editor(form).Controls.OfType<RichTextBox>().Single();
        }

        protected static MenuItem Item(Menu menu, params string[] path)
        {
            foreach (string text in path)
                menu = menu.MenuItems.Cast<MenuItem>().First(i => i.Text == text);
            return (MenuItem)menu;
        }

        protected static void Click(Form form, params string[] path)
        {
            Item(form.Menu, path).PerformClick();
        }

        /// <summary>
        /// Types text into a control, one character message at a time.
        /// </summary>
        protected static void Type(Control control, string text)
        {
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char c in text)
                wndProc.Invoke(control, new object[] { Message.Create(control.Handle, 0x0102, (IntPtr)c, IntPtr.Zero) });
        }

        protected static ListView List(Form dialog)
        {
            return All(dialog).OfType<ListView>().Single();
        }

        protected static string[] Listing(Form dialog)
        {
            // A row with a second column reads as both texts joined by a space, e.g. "notes.txt
            // 12"; any other row reads as its text alone.
            return List(dialog).Items.Cast<ListViewItem>().Select(i => i.SubItems.Count > 1 ? i.Text + " " + i.SubItems[1].Text : i.Text).ToArray();
        }

        protected static void Select(Form dialog, string name)
        {
            List(dialog).Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
        }

        /// <summary>
        /// A double-click on an item.
        /// </summary>
        protected static void Activate(Form dialog, string name)
        {
            Select(dialog, name);
            // Calls the protected handler directly, which raises ItemActivate just as a
            // double-click would.
            typeof(ListView).GetMethod("OnItemActivate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(List(dialog), new object[] { EventArgs.Empty });
        }

        protected static void TypeName(Form dialog, string name)
        {
            // Takes the first editable box in the depth-first order of All.
            All(dialog).OfType<TextBox>().First(t => !t.ReadOnly).Text = name;
            // Click looks in the dialog's own menu, so the dialog needs an OK item there.
            Click(dialog, "OK");
        }

        protected static void Press(Control parent, string text)
        {
            All(parent).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        protected static IEnumerable<Control> All(Control parent)
        {
            // Walks depth first in pre-order, so each control comes before its children.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in All(c))
                    yield return inner;
            }
        }

        protected static string MessageText(Form messageBox)
        {
            // Reads a private field by reflection, so this works only on a form type that has that
            // field.
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
        }

        /// <summary>
        /// Runs action; each time a modal form is on top, hands it to the next answer. A form left
        /// unanswered, or an answer that fails, cancels the form and fails the test.
        /// </summary>
        protected static void Answer(Action action, params Action<Form>[] answers)
        {
            int next = 0;
            bool waiting = false;
            Exception failure = null;
            // A Windows Forms timer ticks on the UI thread and only while messages are pumped,
            // such as by the modal loop of a dialog that action opens.
            Timer timer = new Timer();
            timer.Interval = 150;
            timer.Tick += delegate
            {
                // The last visible modal form among the open forms is taken as the one on top.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                // waiting stops later ticks from posting a second answer for a form until the
                // posted answer has started.
                if (top == null || waiting)
                    return;
                waiting = true;
                // Answered outside the tick, so that a form which the answer opens is answered too.
                top.BeginInvoke((MethodInvoker)delegate
                {
                    waiting = false;
                    try
                    {
                        if (next == answers.Length)
                            throw new InvalidOperationException("Unanswered: " + top.Text);
                        answers[next++](top);
                    }
                    catch (Exception e)
                    {
                        if (failure == null)
                            failure = e;
                        // Moving next to the end makes every later form fail as unanswered, so
                        // each one is cancelled while the first error is kept.
                        next = answers.Length;
                        MenuItem cansel = top.Menu == null ? null : top.Menu.MenuItems.Cast<MenuItem>().FirstOrDefault(i => i.Text == "Cansel");
                        if (cansel != null)
                            cansel.PerformClick();
                        // Closes the modal form so that action can return.
                        top.DialogResult = DialogResult.Cancel;
                    }
                });
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // The timer is disposed before the checks, so no tick fires once action has
                // returned.
                timer.Dispose();
            }
            if (failure != null)
                throw failure;
            // Also fails when fewer forms came than answers; two answers but one dialog leaves
            // next at 1.
            Assert.Equal(answers.Length, next);
        }
    }
}
