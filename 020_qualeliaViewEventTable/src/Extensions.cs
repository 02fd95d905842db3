/*
 * Converts event expressions between bare ids grouped by store and the global id strings that HdId
 * builds for a server host. It handles both single and multi-store expressions, and the "[*]" id
 * maps to HdId's asterisk id for the store.
 */
using System.Collections.Generic;

using static qualelia.HD.Common.EventQuery;
using qualelia.HD.Client;

namespace qualelia.View.EventTable
{
  internal static class Extensions
  {
    public static string GetHdId(this EventExpression expr, string serverHost)
    {
      // ID + STORE -> GLOBAL ID
      // '[*]' + STORE -> asterisk id
      if (expr.Id == "[*]")
        return HdId.GetAsteriskId(serverHost, expr.StoreName);
      else
        return HdId.GetEventId(serverHost, expr.StoreName, expr.Id);
    }

    /// <summary>
    /// A string that HdId recognizes is split into its sub-id and store. Any other string is kept
    /// as the bare id with an empty store.
    /// </summary>
    public static void SetHdId(this EventExpression expr, string hdId)
    {
      if (HdId.IsHdId(hdId))
      {
        expr.Id = HdId.GetSubId(hdId);
        expr.StoreName = HdId.GetStoreName(hdId);
      }
      else
      {
        expr.Id = hdId;
        expr.StoreName = string.Empty;
      }
    }

    /// <summary>
    /// Flattens the per-store lists in dictionary enumeration order, producing one global id per
    /// listed id.
    /// </summary>
    public static List<string> GetHdIds(this MultiEventExpression expr, string serverHost)
    {
      List<string> result = new List<string>();
      foreach (var p in expr.IdsPerStore)
      {
        foreach (var id in p.Value)
        {
          if (id == "[*]")
            result.Add(HdId.GetAsteriskId(serverHost, p.Key));
          else
            result.Add(HdId.GetEventId(serverHost, p.Key, id));
        }
      }
      return result;
    }

    /// <summary>
    /// Rebuilds IdsPerStore from scratch. Strings that HdId does not recognize are dropped here,
    /// unlike in SetHdId, and repeated ids stay repeated.
    /// </summary>
    public static void SetHdIds(this MultiEventExpression expr, IEnumerable<string> hdIds)
    {
      expr.IdsPerStore.Clear();
      foreach (var id in hdIds)
      {
        if (HdId.IsHdId(id))
        {
          string store = HdId.GetStoreName(id);
          List<string> idList;
          if (!expr.IdsPerStore.TryGetValue(store, out idList))
          {
            idList = new List<string>();
            expr.IdsPerStore.Add(store, idList);
          }
          idList.Add(HdId.GetSubId(id));
        }
      }
    }
  }
}
