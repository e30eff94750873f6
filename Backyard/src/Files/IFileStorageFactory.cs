  namespace Backyard.Files;

  /// <summary>
  /// Позволяет получить хранилище файлов по его имени.
  /// </summary>
  public interface IFileStorageFactory
  {
    /// <summary>
    /// Возвращает хранилище файлов по его имени.
    /// </summary>
    /// <param name="storageName">Имя хранилища.</param>
    /// <returns>Хранилище файлов.</returns>
    /// <exception cref="InvalidOperationException">
    ///   - если хранилище с заданным именем не было настроено в файле конфигурации.
    /// </exception>
    IFileStorage GetStorage(string storageName);
  }
