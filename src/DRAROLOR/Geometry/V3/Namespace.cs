namespace com.lordazo.DRAROLOR.Geometry.V3
{
}
