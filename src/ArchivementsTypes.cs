/// <summary>
/// The kinds an Archivements object reports on its first ball hit: three for each of five name
/// prefixes.
/// </summary>
public enum ArchivementsTypes {
    parquePajaros,
    parqueManzana,
    parqueCristal,
    colePajaros,
    colePapelera,
    coleBasquet,
    playaCarrito,
    playaEncimaRed,
    playaGordo,
    institutoVentana,
    institutoSacoBolas,
    institutoBasquet,
    artificialAspersor,
    artificialHeadShootBarrera,
    artificialHeadShootPortero
}
