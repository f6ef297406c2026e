/*
 * Checks that the form delegate helpers run each call on the form's own UI thread and drop calls
 * made after the form is disposed. RunForm starts a real message loop on an STA thread, waits for
 * Shown, runs the test body from the test thread, then closes the form through Invoke and waits
 * for the loop to end. The late calls after RunForm returns must neither throw nor reach the form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using CodeEx.DelFuncs;
using CR;
using Xunit;

namespace CodeEx.Tests
{
    public class DelFuncsTests
    {
        /// <summary>
        /// Every callback goes through Record, so each one also asserts that it runs on the thread
        /// that created the form.
        /// </summary>
        class TestForm : Form, FormOneObjDelegate.IFormdel, FormTwoObjDelegate.IFormdel, IFormWithEXHandler
        {
            public int UiThread;
            public List<object[]> Calls = new List<object[]>();
            public Form Frm { get { return this; } }
            Form IFormWithEXHandler.Form { get { return this; } }

            void Record(params object[] args)
            {
                // Fails when a helper calls the form directly on the caller's thread instead of
                // passing the call to the UI thread.
                Assert.Equal(UiThread, Thread.CurrentThread.ManagedThreadId);
                Calls.Add(args);
            }
            public void Runsub(object obj) { Record(obj); }
            public void Runsub(object obj, object obj2) { Record(obj, obj2); }
            public void Handlefail(string preamble, Exception ex) { Record(preamble, ex); }
        }

        /// <summary>
        /// Runs the form with Application.Run on its own thread, hands it to act, then closes it.
        /// </summary>
        static TestForm RunForm(Action<TestForm> act)
        {
            TestForm frm = null;
            // Waiting for Shown means the window handle exists before anything is invoked on the
            // form.
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                frm = new TestForm { UiThread = Thread.CurrentThread.ManagedThreadId };
                frm.Shown += (s, e) => shown.Set();
                Application.Run(frm);
            });
            // Windows Forms needs a single-threaded apartment for its UI thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(30000));
            act(frm);
            // Close must run on the UI thread; closing the main form ends Application.Run, which
            // the Join then waits for.
            frm.Invoke(new Action(frm.Close));
            Assert.True(ui.Join(30000));
            Assert.True(frm.IsDisposed);
            return frm;
        }

        [Fact]
        public void ObjectsReachTheFormOnItsThreadUntilDisposed()
        {
            FormOneObjDelegate one = null;
            FormTwoObjDelegate two = null;
            TestForm frm = RunForm(f =>
            {
                one = new FormOneObjDelegate(f);
                two = new FormTwoObjDelegate(f);
                one.Runsub("a");
                two.Runsub("b", 2);
            });
            // These run after the form is disposed; the assert below shows they add no call.
            one.Runsub("late");
            two.Runsub("late", 0);
            Assert.Equal(new[] { new object[] { "a" }, new object[] { "b", 2 } }, frm.Calls);
        }

        [Fact]
        public void BackgroundErrorReachesTheFormHandler()
        {
            Exception ex = new InvalidOperationException("failed");
            FailDelRunner runner = null;
            TestForm frm = RunForm(f =>
            {
                runner = new FailDelRunner(f);
                runner.Runsub("Loading", ex);
            });
            // A failure reported after disposal is dropped too, leaving only the Loading call.
            runner.Runsub("late", ex);
            Assert.Equal(new[] { new object[] { "Loading", ex } }, frm.Calls);
        }
    }
}
