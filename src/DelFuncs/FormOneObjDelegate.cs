/*
 * Passes one object to a form's Runsub on the form's thread. A disposed form is skipped. A call
 * from another thread is sent through Invoke back into this Runsub, which then calls the form
 * directly.
 */
using System.Windows.Forms;
using CR;
using CR.Config;


namespace CodeEx.DelFuncs
{
    public class FormOneObjDelegate
    {
        IFormdel _frm;
        public delegate void Mysub(object obj);
   
        Mysub _del;

        public FormOneObjDelegate(IFormdel frm)
        {
            _del = new Mysub(Runsub);
            _frm = frm;
        }
        public void Runsub(object obj)
        {
            if (!_frm.Frm.IsDisposed)
            {
                if (_frm.Frm.InvokeRequired)
                {
                    // Wrapping obj in an array keeps it as a single argument, even when obj is
                    // itself an object array.
                    _frm.Frm.Invoke(_del, new object[] { obj });
                }
                else
                {
                    _frm.Runsub(obj);
                }
            }

        }


        public interface IFormdel
        {
            Form Frm { get; }
            void Runsub(object obj);


        }


    }
}
