/*
 * Exception whose Message comes from a localized resource lookup made when the exception is built,
 * not from the base class. Each constructor resolves a resource id, with zero or more format
 * arguments, into myMessage. Report sends that text to the logger at a level the caller chooses,
 * and the serialization pair carries the text across under the "MyMessage" key.
 */
namespace cytaRio.Shared
{
  using System;

  using cytaRio.Shared.Inspectra;
  using System.Text;
  using System.Windows.Markup;

  [Serializable]
  public class AlviTroException : System.ApplicationException
  {
    public AlviTroException()
    {
      // base.Message is read before myMessage is set, so this takes the framework's default text.
      this.myMessage = base.Message;
    }

    public AlviTroException(string resId)
    {
      // A null or empty id gives an empty message and skips the localizer lookup.
      if (!string.IsNullOrEmpty(resId))
      {
        myMessage = AlviTroLocalizer.instance.GetString(resId);
      }
      else
      {
        myMessage = string.Empty;
      }
    }

    public AlviTroException(string resId, object arg1)
    {
      myMessage = AlviTroLocalizer.instance.Format(resId, arg1);
    }

    public AlviTroException(string resId, object arg1, object arg2)
    {
      myMessage = AlviTroLocalizer.instance.Format(resId, arg1, arg2);
    }

    public AlviTroException(string resId, object arg1, object arg2, object arg3)
    {
      myMessage = AlviTroLocalizer.instance.Format(resId, arg1, arg2, arg3);
    }

    public AlviTroException(string resId, object arg1, object arg2, object arg3, object arg4)
    {
      // The four arguments are packed into one array, which is the form the params overload below
      // passes on.
      object[] aParams = new object[] { arg1, arg2, arg3, arg4 };
      myMessage = AlviTroLocalizer.instance.Format(resId, aParams);
    }

    public AlviTroException(string resId, params object[] args)
    {
      myMessage = AlviTroLocalizer.instance.Format(resId, args);
    }

    public void Report(qualelia.Logging.Level level)
    {
      qualelia.Logging.qualeliaLogger.Log(level, myMessage);
    }

    public override string Message
    {
      get { return myMessage; }
    }

    #region ISerializable Members

    public override void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
    {
      // Stored under the same key that the protected constructor reads back, so both sides must
      // keep the same name for deserialization to work.
      info.AddValue("MyMessage", this.myMessage);
      base.GetObjectData(info, context);
    }



    protected AlviTroException(
  System.Runtime.Serialization.SerializationInfo info,
  System.Runtime.Serialization.StreamingContext context)
                  : base(info, context)
    {
      this.myMessage = info.GetString("MyMessage");
    }

    #endregion

    protected string myMessage;

  }

}
