/*
 * Binds an iocbkp module to one fixed index and forwards calls to the module's iocarf
 * implementation. iocab, iocaa and iocac pass this index along, while iocad forwards without it.
 */
using qualelia.Client.IoManager;

internal class iomub : iocahe {
    private iocbkp module;
    private int index;

    public iomub(iocbkp module, int index) {
        this.module = module;
        this.index = index;
    }

    public iocbkp ioma {
        get {
            return this.module;
        }
    }

    public bool iocab(iocals a, ref string @as) {
        return ((iocarf)this.module).iocab(a, this.index, ref @as);
    }

    public qualelia.IoConfiguration.ModuleType[] iocaa() {
        return ((iocarf)this.module).iocaa(this.index);
    }

    public bool iocac(iocals a) {
        return ((iocarf)this.module).iocac(a, this.index);
    }

    public bool iocad(iocals a) {
        return ((iocarf)this.module).iocad(a);
    }
}
