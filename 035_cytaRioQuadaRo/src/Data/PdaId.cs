/*
 * Builds, recognizes and parses the string ids of channels. Each special kind is wrapped as a
 * three-character prefix plus content plus "}": "{t:" text, "{v:" vector, "{c:" camera, "{i:"
 * Inspectra, "{p:" PQU, "{w:" Wago. Plain signals are whatever SignalId.Parse accepts. GetType
 * tests the prefixes first and falls back to signal parsing. The Parse methods cut content with
 * Substring(3, Length - 4), which drops the prefix and the last character.
 */
using qualelia;
using qualelia.Client.Data;
using qualelia.IoConfiguration;
using System;

namespace cytaRio.Shared.Gui.Data
{
  public static class PdaId
  {
    /// <summary>
    /// Prefix tests come before SignalId.Parse, so wrapped ids never reach signal parsing; anything
    /// matching neither yields Unknown.
    /// </summary>
    public static ChannelType GetType(string id)
    {
      if (IsTextId(id))
        return ChannelType.Text;
      if (IsVectorId(id))
        return ChannelType.Vector;
      if (IsCameraId(id))
        return ChannelType.Camera;
      if (IsInspectraId(id))
        return ChannelType.Inspectra;
      if (IsPQUId(id))
        return ChannelType.PQUModule;
      if (IsWagoId(id))
        return ChannelType.Wago;
      bool parsed;
      SignalId sg = SignalId.Parse(id, out parsed);
      if (parsed)
        return sg.Digital ? ChannelType.DigitalSignal : ChannelType.AnalogSignal;

      return ChannelType.Unknown;
    }

    /// <summary>
    /// The camera check comes first, so a camera signal gets "{c:...}" even if it is also text;
    /// other signals use their id string unchanged.
    /// </summary>
    public static string CreateId(CSignal signal)
    {
      if (signal is CCameraSignal)
        return PdaId.CreateCameraId(signal.Id.ToString());
      
      if(signal.IsText)
        return CreateTextId(signal.Id.ToString());
      else
        return signal.Id.ToString();
    }

    public static bool ParseSignalId(string id, out SignalId signalId)
    {
      id = RemovePrefixFromSignalId(id);
      bool parsed;
      signalId = SignalId.Parse(id, out parsed);
      return parsed;
    }

    /// <summary>
    /// Ids starting with '[' come back unchanged; "{c:ABC}" becomes Substring(3, 7 - 4) = "ABC".
    /// </summary>
    public static string RemovePrefixFromSignalId(string fullId)
    {
      if (fullId.Length > 0 && fullId[0] == '[')
        return fullId;
      if (IsCameraId(fullId))
        return fullId.Substring(3, fullId.Length - 4);
      if (IsTextId(fullId))
        return fullId.Substring(3, fullId.Length - 4);
      return fullId;
    }

    //Text id
    public static bool IsTextId(string id)
    {
      if (String.IsNullOrEmpty(id))
        return false;

      if (id.StartsWith("{t:"))
        return true;
      return false;
    }

    public static string CreateTextId(string fullSectionName)
    {
      return "{t:" + fullSectionName + "}";
    }

    public static bool ParseTextId(string id, out string fullSectionName)
    {
      fullSectionName = null;
      if (!IsTextId(id))
        return false;

      // "{t:Sec.A}" gives "Sec.A"; "{t:}" gives an empty name and returns false.
      fullSectionName = id.Substring(3, id.Length - 4);
      return !String.IsNullOrEmpty(fullSectionName);
    }

    /// <summary>
    /// True for "{t:abc}", false for "{t:[x]}" because content both starting with '[' and ending in
    /// "]}" is excluded; ids of four characters or fewer are false.
    /// </summary>
    public static bool IsTechnostring(string id)
    {
      return (((id.Length > 4) && (id.StartsWith("{t:")) && (id.EndsWith("}"))) &&
        ((id[3] != '[') || (!id.EndsWith("]}"))));
    }

    //PQU Id
    public static bool IsPQUId(string id)
    {
      if (String.IsNullOrEmpty(id))
        return false;

      if (id.StartsWith("{p:"))
        return true;
      return false;
    }

    public static string CreatePQUId(int moduleId)
    {
      return "{p:" + moduleId + "}";
    }

    public static bool ParsePQUId(string id, out int moduleId)
    {
      moduleId = -1;
      if (!IsPQUId(id))
        return false;

      // "{p:12}" gives 12 and true; "{p:x}" throws inside Convert and returns false; "{p:-1}"
      // parses but returns false.
      string modId = id.Substring(3, id.Length - 4);
      try
      {
        moduleId = Convert.ToInt32(modId);
      }
      catch (Exception)
      {
        return false;
      }

      return moduleId >= 0;
    }

    //Inspectra Id
    public static bool IsInspectraId(string id)
    {
      if (String.IsNullOrEmpty(id))
        return false;

      if (id.StartsWith("{i:"))
        return true;
      return false;
    }

    public static string CreateInspectraId(int moduleId)
    {
      return "{i:" + moduleId + "}";
    }

    public static bool ParseInspectraId(string id, out int moduleId)
    {
      moduleId = -1;
      if (!IsInspectraId(id))
        return false;

      // Same rules as ParsePQUId: non-numeric text or negative numbers return false.
      string modId = id.Substring(3, id.Length - 4);
      try
      {
        moduleId = Convert.ToInt32(modId);
      }
      catch (Exception)
      {
        return false;
      }

      return moduleId >= 0;
    }

    //Vector id
    public static bool IsVectorId(string id)
    {
      if (String.IsNullOrEmpty(id))
        return false;

      if (id.StartsWith("{v:"))
        return true;
      return false;
    }

    public static string CreateVectorId(string vectorName)
    {
      return "{v:" + vectorName + "}";
    }

    public static bool ParseVectorId(string id, out string vectorName)
    {
      vectorName = null;
      if (!IsVectorId(id))
        return false;

      // No emptiness check here, so "{v:}" yields an empty name and still returns true.
      vectorName = id.Substring(3, id.Length - 4);

      return true;
    }

    //Camera Id
    public static bool IsCameraId(string id)
    {
      if (String.IsNullOrEmpty(id))
        return false;

      if (id.StartsWith("{c:"))
        return true;

      return false;
    }

    public static string CreateCameraId(string signalId)
    {
      return "{c:" + signalId+"}";
    }

    /// <summary>
    /// Strips a camera or text wrapper, then parses the remainder as a SignalId.
    /// </summary>
    public static bool ParseCameraId(string id, out SignalId signalId)
    {
      id = RemovePrefixFromSignalId(id);
      bool parsed;
      signalId = SignalId.Parse(id, out parsed);
      return parsed;
    }

    //wago Id
    public static bool IsWagoId(string id)
    {
      if (String.IsNullOrEmpty(id))
        return false;

      if (id.StartsWith("{w:"))
        return true;

      return false;
    }

    public static string CreateWagoId(int moduleId)
    {
      return "{w:" + moduleId + "}";
    }

    public static bool ParseWagoId(string id, out int moduleId)
    {
      moduleId = -1;
      if (!IsWagoId(id))
        return false;

      string modId = id.Substring(3, id.Length - 4);
      try
      {
        // ToInt16 makes values above 32767, such as "{w:40000}", overflow, so they return false.
        moduleId = Convert.ToInt16(modId);
      }
      catch (Exception)
      {
        return false;
      }

      return moduleId >= 0;
    }
  }
}
