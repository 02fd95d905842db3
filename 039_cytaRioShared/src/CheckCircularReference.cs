namespace cytaRio.Shared
{
  using qualelia;
  using qualelia.Utility;

  using System;
  using System.Collections.Generic;

  using cytaRio.Shared.Inspectra;

  /**
   * Base class providing a cache to get an ICheckCircularReference from its Id.
   * 
   * If the id can be parsed as a signal id, the signal is taken from the io configuration.
   * Otherwise it is looked up by name among the input signals of the io configuration.
   *
   * \brief Base class providing a cache to get an ICheckCircularReference from its Id.
   */
  public abstract class CircularReferenceIdCacheBase
  {
    /// <summary>
    /// Cache that resolves an id to an ICheckCircularReference, first as a signal id, then by
    /// signal name among the input signals.
    /// </summary>
    public IConfig IoConfig;

    private Dictionary<String, ICheckCircularReference> idToSignal = null;

    public CircularReferenceIdCacheBase(IConfig ioConfig)
    {
      IoConfig = ioConfig;
      idToSignal = null;
    }

    public ICheckCircularReference GetSignal(String id)
    {
      bool parsed;
      // A parsable id that matches a valid signal returns that signal; a match that is not valid
      // returns null without a name lookup.
      SignalId signalId = SignalId.Parse(id, out parsed, false);
      if (parsed)
      {
        ISignal s = IoConfig.GetSignalWithSignalId(signalId);
        if (s != null)
        {
          if (s.Valid)
          {
            return s as ICheckCircularReference;
          }
          else
          {
            return null;
          }
        }
      }

      // look in a dictionary
      if (idToSignal == null)
      {
        // The name dictionary is built lazily on first fallback and never rebuilt, so later
        // changes to the input signals are not seen by this cache.
        GenerateDictionary();
      }
      ICheckCircularReference obj = null;
      idToSignal.TryGetValue(id, out obj);
      return obj;
    }

    public ICheckCircularReference GetSignal(SignalId signalId)
    {
      ISignal s = IoConfig.GetSignalWithSignalId(signalId);
      if ((s != null) && (s.Valid))
      {
        return s as ICheckCircularReference;
      }
      return null;
    }

    private void GenerateDictionary()
    {
      idToSignal = new Dictionary<string, ICheckCircularReference>();
      foreach (ISignal signal in IoConfig.GetInputSignals())
      {
        var checkCircSignal = signal as ICheckCircularReference;
        // Building stops at the first input signal that is not an ICheckCircularReference, so
        // signals after it are never found by name.
        if (null == checkCircSignal)
        {
          // return as soon as one is not an ICheckCircularReference
          return;
        }

        string name = signal.Name;
        // Empty names are skipped and for duplicate names the first signal wins.
        if (!string.IsNullOrEmpty(name) && !idToSignal.ContainsKey(name))
        {
          idToSignal.Add(name, checkCircSignal);
        }
      }
    }

  }

  /**
   * Base class with documentation for checking circular references within signal definitions.
   *
   * 
   * ICheckCircularReference
   * The interface CheckCircularReference is provided in order to be able to check for circular references 
   * when deriving a signal from another one (possibly setting the input signal id and
   * -if configured as a virtual signal- defining the post processing). Note that no usercode can be executed here; only the configuration
   * should be checked.
   * 
   * The interface declares one method:
   * 
   * @code
   * /// <returns>"true" if no circular references were found,
   * /// "false" if another signal in the specialization tree was found</returns>
   * public bool CheckNoCircRef(List<ISignal> passedSignals, CircularReferenceIdCacheBase idCache);
   * @endcode
   * 
   * Note that a list of the passed signals is handed to the function.
   *
   * \brief Base class with documentation for checking circular references within signal definitions
   */
  public static class CircularReferenceBase
  {
    /// <summary>
    /// Upper bound on the chain of passed signals; a longer chain is treated as a circular
    /// reference even without a repeated signal.
    /// </summary>
    public const int MaxRecursions = 30;

    public static string GetLoopString(List<ISignal> loopList)
    {
      String s = "";
      if (loopList.Count <= 1)
      {
        return s;
      }
      ISignal lastSig = loopList[loopList.Count - 1];
      int repetitiveStartingSignal = -1;
      // Scanning backwards while overwriting keeps the earliest earlier occurrence of the last
      // signal, so the string starts where the loop starts; with no repeat the whole list is
      // printed.
      for (int i = loopList.Count - 2; i >= 0; i--)
      {
        if (loopList[i] == lastSig)
        {
          repetitiveStartingSignal = i;
        }
      }
      if (repetitiveStartingSignal < 0)
      {
        repetitiveStartingSignal = 0;
      }

      for (int i = repetitiveStartingSignal; i < loopList.Count; i++)
      {
        // For example A, B, C, B gives "B -> C -> B"; lists with zero or one entry give an empty
        // string.
        s += loopList[i].Id.ToString();
        if (i < loopList.Count - 1)
        {
          s += @" -> ";
        }
      }

      return s;
    }

    public static string GetLoopString(List<CInspectraBand> loopList)
    {
      String s = "";
      if (loopList.Count <= 1)
      {
        return s;
      }
      CInspectraBand lastSig = loopList[loopList.Count - 1];
      int repetitiveStartingSignal = -1;
      for (int i = loopList.Count - 2; i >= 0; i--)
      {
        if (loopList[i] == lastSig)
        {
          repetitiveStartingSignal = i;
        }
      }
      if (repetitiveStartingSignal < 0)
      {
        repetitiveStartingSignal = 0;
      }

      for (int i = repetitiveStartingSignal; i < loopList.Count; i++)
      {
        s = s + Properties.Resources.Band + @" " + loopList[i].Number.ToString();
        if (i < loopList.Count - 1)
        {
          s += @" -> ";
        }
      }

      return s;
    }

    public static bool CheckNoCircRefCommon(List<ISignal> passedSignals, ISignal signal)
    {
      if (passedSignals.Count > MaxRecursions)
      {
        // The signal is appended even on failure so the list ends with the offending signal for
        // GetLoopString.
        passedSignals.Add(signal); // for fill loopList for error message
        return false; // to many recursions - break, maybe there is an unknown circular reference
      }
      for (int i = 0; i < passedSignals.Count; i++)
      {
        if (passedSignals[i] == signal)
        {
          passedSignals.Add(signal); // for fill loopList for error message
          return false; // circular reference found
        }
      }
      // On success the caller must remove this entry again once the branch is done, as
      // CheckNoCircSignalId does.
      passedSignals.Add(signal);
      return true;
    }

    // returns true if no circular references were found
    public static bool CheckNoCircSignalId(SignalId id, List<ISignal> passedSignals, CircularReferenceIdCacheBase idCache)
    {
      if (id == SignalId.Unassigned)
      {
        return true;
      }
      ICheckCircularReference s = idCache.GetSignal(id);
      if (s == null)
      {
        return true;
      }
      // On failure the passed list is left as is so it still holds the loop path for the error
      // message.
      if (s.CheckNoCircRef(passedSignals, idCache) == false)
      {
        return false;
      }
      // Pops the entry added by the checked signal so sibling ids start from the same path.
      passedSignals.RemoveLastIfAny();
      return true;
    }

    // returns true if no circular references were found
    public static bool CheckNoCircSignalIds(System.Collections.IEnumerable ids, List<ISignal> passedSignals, CircularReferenceIdCacheBase idCache)
    {
      foreach (object o in ids)
      {
        // Every element of ids must be a SignalId; any other type throws an invalid cast
        // exception.
        if (CheckNoCircSignalId((SignalId)o, passedSignals, idCache) == false)
        {
          return false;
        }
      }
      return true;
    }

  }
}
