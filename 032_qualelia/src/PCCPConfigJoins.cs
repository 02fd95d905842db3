// The extra panels of the S7 PC/CP connection panel (PCCPConfigControl) under its names: the rack/slot
// panel iomadw (PCCPConfigExtraAddress), the port panel iomadv (PCCPConfigExtraPortExtra), both the
// panel interface PCCPConfigExtraAddressBase (its calls in PCCPConfigExtraPanelCalls).
global using PCCPConfigExtraAddress = iomadw;
global using PCCPConfigExtraPortExtra = iomadv;
