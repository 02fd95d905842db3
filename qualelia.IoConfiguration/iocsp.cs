// Direction of an EtherCAT telegram entry (ioca: output).
public enum iocsp
{
    ioca = 0,
}
