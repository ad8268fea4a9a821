namespace Extensions.UnityEngine
{
    /// <summary>
    /// Espacio en el que trabajan las extensiones de Transform: Local usa localPosition (relativa al
    /// padre), World usa position.
    /// </summary>
    public enum TransformSpace
    {
        Local,
        World
    }
}
