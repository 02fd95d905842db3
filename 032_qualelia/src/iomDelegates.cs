// Event delegates of the I/O manager's own controls.

/// <summary>An entry of a status button panel (ioman) was activated; the panel and its entry.</summary>
public delegate void iomal(ioman sender, ioman.q entry);

/// <summary>The selected range (first and last line) of a text panel changed.</summary>
public delegate void iomfh(int selectionStart, int selectionEnd);
