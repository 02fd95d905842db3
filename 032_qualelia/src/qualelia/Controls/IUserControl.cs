using System.Collections;

namespace qualelia.Controls
{
    /// <summary>
    /// A page of the TAP explorer's kind (PNTapControl): it is handed its entity (SetEntity: the module whose Data is
    /// the structure it shows, and the link), holds the panels it made (hashCtrls) and takes a language change.
    /// </summary>
    internal interface IUserControl
    {
        Hashtable hashCtrls { get; }

        void SetEntity(object control, object link);

        void UpdateLanguage();
    }
}
