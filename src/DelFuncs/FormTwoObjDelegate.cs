/*
 * Passes two objects to a form's Runsub on the form's thread. A disposed form is skipped. A call
 * from another thread goes through Invoke into this Runsub, which then calls the form.
 */
using System.Windows.Forms;
using CR;
using CR.Config;


namespace CodeEx.DelFuncs
{
    public class FormTwoObjDelegate
    {

       public delegate void Mysub( object obj, object obj2);
        Mysub _del;
        IFormdel _frm;
        public FormTwoObjDelegate(IFormdel frm)
        {
            _del = new Mysub(Runsub);
            _frm = frm;
        }
        public void Runsub( object obj, object obj2)
        {
            if (!_frm.Frm.IsDisposed)
            {
                if (_frm.Frm.InvokeRequired)
                {
                    // The two objects go to Invoke as its argument array and come back as obj and
                    // obj2.
                    _frm.Frm.Invoke(_del, obj, obj2);
                }
                else
                {
                    _frm.Runsub( obj,  obj2);
                }

            }


        }


        public interface IFormdel
        {
            Form Frm { get; }
            void Runsub(  object obj,  object obj2);
            

        }


    }
}
