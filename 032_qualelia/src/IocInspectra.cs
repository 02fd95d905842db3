// IocInspectra is the readable name the Inspectra linked modules tab (qualelia/Client/InspectraLinkedModulesControl.cs)
// gives the Inspectra module of the configuration, iocagb (its markers taken as offsets by linked modules: MarkersForOffset).
global using IocInspectra = iocagb;
