namespace com.lordazo.DRAROLOR.Geometry.V2
{
}
