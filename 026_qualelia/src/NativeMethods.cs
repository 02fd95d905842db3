// The module's functions are called as NativeMethods.* by its managed classes and live in Module1.
global using NativeMethods = global::Module1;
