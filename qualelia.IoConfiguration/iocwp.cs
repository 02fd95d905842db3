// Board and link modes of the fibre-optic interfaces; callers name 0, 1 and 3 as FobD interface, PCI express and express card 34.
public enum iocwp
{
    iocwx = 0,
    iomi = 1,
    iomj = 2,
    iomk = 3,
    iomm = 4,
    iomn = 5,
    Mode4 = 6,
    Mode6 = 7,
    Sme = 8,
}
