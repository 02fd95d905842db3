/// <summary>A branch of the OPC server's item tree was selected (its tag holds the branch's id).</summary>
internal delegate void OnTreeNodeSelectedHandler(iOpcTreeTag tag);
