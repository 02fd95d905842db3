// The Inspectra profile panels of qualelia/Client (fan diagnosis, licensed profile, order transformation, teach)
// derive from the Inspectra module panel under the name QuantisLogControl: it is iomaqj (its "configure profiles"
// link iouc, the preprocessors link iomja, iomjf hiding the binary page, the editor opened by ioma, ioud).
global using QuantisLogControl = iomaqj;
