// Interfaces the driver library's classes implement. The callers in the tree use them only as
// base types (a link session, a driver part, a buffer access, a checksum calculator), so they
// carry no members.
public interface iocbqv { }
public interface iocbrd { }
public interface iocbrc { }
public interface iocbra { }
