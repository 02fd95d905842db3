// The HPCi module page (iomvt) and its Symbol cell editor (iomvu) name the HPCi symbol browser iomvw.
global using iomvw = HPCiSymbolBrowser;
