namespace cytaRio.Shared
{
  using System.Collections;

  using qualelia.Expressions;

  using System;

  using System.Collections.Generic;

  using System.Linq;


  using cytaRio.Shared.Inspectra;




  using System.Windows.Forms;

  using System.Xml.Serialization;


  using qualelia.Utility;




  using System.Xml.Schema;

  public abstract class DummySpecialPlaceholderChannelData : DummyChannelData
  {

    protected SpecialPlaceholderType placeholderType;

    protected INameAndNumber element;

    /// <summary>
    /// Static, so every instance and subclass shares one list of the ids currently being diagnosed.
    /// An id stays in the list only while its Diagnose call runs.
    /// </summary>
    protected static ArrayList References = new ArrayList();

    protected abstract string GetStringHelp();

    protected abstract string GetId();

    protected abstract string GetPlaceholderTypeToString();

    public DummySpecialPlaceholderChannelData
        (string id, INameAndNumber element, SpecialPlaceholderType placeholderType)
      : base(id, false, false, 1)
    {
      this.element = element;
      this.placeholderType = placeholderType;
    }

    /**
     * Diagnostic testing for consistent setup of transformations etc.
     * \returns false in case of an error or true if everything is ok
     */
    public override bool Diagnose(TreeNodeCollection Nodes, List<string> idHistory)
    {
      // simple circular reference check
      string refcheckId = GetId();
      // A match means this id is already being diagnosed further up the call chain. A
      // circular-reference node is added and false is returned without going deeper.
      if (References.Contains(refcheckId))
      {
        if (Nodes != null)
        {
          Nodes.Add(new TreeNode(GetString(), DiagnoseTreeImageList.CircularRef, DiagnoseTreeImageList.CircularRef));
        }
        return false;
      }
      References.Add(refcheckId);

      // res starts as false, so an expression placeholder whose element returns no ExpressionInfo
      // reports failure and adds no node.
      bool res = false;
      // The finally block removes the id even when an exception escapes, so a failed check does
      // not leave the id in the list to block later checks.
      try
      {
        // A placeholder type that needs no expression is always reported as fine, with an OK node.
        if (!SpecialPlaceholderDefinition.RequiresExpression(this.placeholderType))
        {
          res = true;
          if (Nodes != null)
          {
            int nodeImage = DiagnoseTreeImageList.TimeAnalogOk;
            Nodes.Add(new TreeNode(GetString(), nodeImage, nodeImage));
          }
        }
        else
        {
          ExpressionInfo exprInfo = GetExpressionInfo();
          if (exprInfo != null)
          {
            if (exprInfo.CompiledExpression != null)
            {
              res = exprInfo.CompiledExpression.Diagnose(Nodes, idHistory);
              // After the check is handed on, the last node in the collection gets this
              // placeholder's label if its text is empty.
              if ((Nodes != null) && (Nodes.Count > 0))
              {
                TreeNode childNode = Nodes[Nodes.Count - 1];
                if (childNode.Text.CompareTo(string.Empty) == 0)
                {
                  childNode.Text = GetString();
                }
              }
            }
            else
            {
              // An expression with no compiled form is counted as fine and gets an OK node.
              res = true;
              if (Nodes != null)
              {
                int nodeImage = DiagnoseTreeImageList.TimeAnalogOk;
                Nodes.Add(new TreeNode(GetString(), nodeImage, nodeImage));
              }
            }
          }
        }
      }
      finally
      {
        // circular reference check
        References.Remove(refcheckId);
      }
      return res;
    }

    public ExpressionInfo GetExpressionInfo()
    {
      return element.GetExpressionInfo(this.placeholderType);
    }

    /// <summary>
    /// Builds the tree label from the element name. When the name is empty, it uses the subclass
    /// word plus the number, so an unnamed element numbered 3 gives "&lt;word&gt; 3 : &lt;type
    /// text&gt;".
    /// </summary>
    protected string GetString()
    {
      string name;
      if (string.IsNullOrEmpty(element.Name))
      {
        name = GetStringHelp() + @" " + element.Number.ToString();
      }
      else
      {
        name = element.Name;
      }
      return string.Format(@"{0} : {1}", name, GetPlaceholderTypeToString());
    }
  }

  public class DummyBandPlaceholderChannelData : DummySpecialPlaceholderChannelData
  {

    public DummyBandPlaceholderChannelData(CInspectraBand band, SpecialPlaceholderType bandPlaceholderType)
      : base(BandPlaceholderDefinition.GetId(band, bandPlaceholderType, false), band, bandPlaceholderType)
    {
    }

    protected override string GetStringHelp()
    {
      return Properties.Resources.Band;
    }

    protected override string GetId()
    {
      // Computes the same id the constructor passed to the base, from the stored element cast back
      // to a band.
      return BandPlaceholderDefinition.GetId(
        element as CInspectraBand, placeholderType, false);
    }

    protected override string GetPlaceholderTypeToString()
    {
      return BandPlaceholderDefinition.BandPlaceholderTypeToString(placeholderType);
    }

  }

  public class DummyMarkerPlaceholderChannelData : DummySpecialPlaceholderChannelData
  {

    public DummyMarkerPlaceholderChannelData(CInspectraMarker marker, SpecialPlaceholderType markerPlaceholderType)
      : base(MarkerPlaceholderDefinition.GetId(marker, markerPlaceholderType, false), marker, markerPlaceholderType)
    {
    }

    protected override string GetStringHelp()
    {
      return Properties.Resources.Marker;
    }

    protected override string GetId()
    {
      return MarkerPlaceholderDefinition.GetId(element as CInspectraMarker, placeholderType, false);
    }

    protected override string GetPlaceholderTypeToString()
    {
      return MarkerPlaceholderDefinition.MarkerPlaceholderTypeToString(placeholderType);
    }

  }

  public class DummyComputationPlaceholderChannelData : DummySpecialPlaceholderChannelData
  {

    public DummyComputationPlaceholderChannelData(Computation c, SpecialPlaceholderType markerPlaceholderType)
      : base(ComputationPlaceholderDefinition.GetId(c, markerPlaceholderType, false), c, markerPlaceholderType)
    {
    }

    protected override string GetStringHelp()
    {
      return Properties.Resources.Computation;
    }

    protected override string GetId()
    {
      return ComputationPlaceholderDefinition.GetId(element as Computation, placeholderType, false);
    }

    protected override string GetPlaceholderTypeToString()
    {
      return ComputationPlaceholderDefinition.ComputationPlaceholderTypeToString(placeholderType);
    }

  }
}
