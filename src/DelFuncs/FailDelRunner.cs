/*
 * Passes an initialisation error to a form's Handlefail on the form's own thread. Nothing happens
 * if the form is disposed. A call from another thread goes through the stored delegate with
 * Invoke, which waits while Runsub runs again on the UI thread and reaches Handlefail.
 */
using System;
using System.Windows.Forms;
using CR.Logging;
using CR.Config;
using CR;


namespace CodeEx.DelFuncs
{



    public class FailDelRunner
    {
      public delegate void InitialisationError(string preamble, Exception ex);
        InitialisationError _del;
        IFormWithEXHandler _frmwithEx;
        public FailDelRunner(IFormWithEXHandler ifh)
        {
            _del = new InitialisationError(Runsub);
            _frmwithEx = ifh;
        }

        public void Runsub(string preamble, Exception ex)
        {
            if (!_frmwithEx.Form.IsDisposed)
            {
                if (_frmwithEx.Form.InvokeRequired)
                {
                    _frmwithEx.Form.Invoke(_del, preamble, ex);
                }
                else
                {
                    _frmwithEx.Handlefail(preamble, ex);
                }
            }

        }


    }
}
