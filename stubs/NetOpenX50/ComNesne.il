// Stand-in for the NetOpenX50 COM server: the base class of every stand-in object that the Netsis
// library releases with Marshal.ReleaseComObject. Its import flag plus the object-creation callback
// each subclass registers make Mono treat the object as a COM object (see design/erp-stand-ins.md).
// Assembled with Mono's ilasm by NetOpenX50.csproj; C#'s [ComImport] is not used on purpose.
.assembly extern mscorlib { .publickeytoken = (B7 7A 5C 56 19 34 E0 89) .ver 4:0:0:0 }
.assembly ComNesne { .ver 1:0:0:0 }
.module ComNesne.dll

.class public auto ansi import beforefieldinit NetOpenX50.ComNesne extends [mscorlib]System.Object
{
  .custom instance void [mscorlib]System.Runtime.InteropServices.GuidAttribute::.ctor(string) = ( 01 00 24 37 42 32 43 34 45 31 41 2D 35 44 33 46 2D 34 41 38 42 2D 39 43 36 45 2D 30 46 31 44 32 41 33 42 34 43 35 44 00 00 ) // "7B2C4E1A-5D3F-4A8B-9C6E-0F1D2A3B4C5D"
  .method public hidebysig specialname rtspecialname instance void .ctor() cil managed
  { .maxstack 1 ldarg.0 call instance void [mscorlib]System.Object::.ctor() ret }
}
