  namespace Backyard.Files;

  /// <summary>
  /// Описывает взаимодействие с хранилищем файлов.
  /// </summary>
  public interface IFileStorage
  {
    /// <summary>
    /// Получить список файлов по указанному пути.
    /// </summary>
    /// <param name="folderPath">Путь до папки.</param>
    /// <returns>Список файлов.</returns>
    Task<FileInfo[]> GetFilesAsync(string folderPath);

    /// <summary>
    /// Возвращает информацию о конкретном файле.
    /// </summary>
    /// <param name="filePath">Путь до файла.</param>
    /// <returns>Информацию о файле.</returns>
    Task<FileInfo> GetFileAsync(string filePath);

    /// <summary>
    /// Загрузка файла в хранилище.
    /// </summary>
    /// <param name="stream">Файл.</param>
    /// <param name="filePath">Путь, по которому будет храниться файл.</param>
    /// <param name="metaData">Метаданные файла.</param>
    /// <param name="overwrite">Нужно ли перезаписать сущетвующий файл.</param>
    /// <returns>Информацию о загруженной сущности.</returns>
    Task<FileInfo> UploadFileAsync(Stream stream, string filePath, IDictionary<string, string>? metaData = null,
      bool overwrite = false);

    /// <summary>
    /// Копирует файл из одного места в другое.
    /// </summary>
    /// <param name="srcFilePath">Путь до исходного файла.</param>
    /// <param name="dstFilePath">Путь, куда требуется переместить файл.</param>
    /// <param name="metaData">Метаданные файла.</param>
    /// <returns>Информация о скопированном файле.</returns>
    Task<FileInfo> CopyFileAsync(string srcFilePath, string dstFilePath, IDictionary<string, string>? metaData = null);


    /// <summary>
    /// Скачивает файл из хранилища.
    /// </summary>
    /// <param name="filePath">Путь, по которому хранится файл.</param>
    /// <returns>Полученные данные.</returns>
    Task<DownloadFileResult> DownloadFileAsync(string filePath);

    /// <summary>
    /// Скачивает часть файла из хранилища.
    /// </summary>
    /// <param name="filePath">Путь, по которому хранится файл.</param>
    /// <param name="fileRange">Сдвиг, с которого нужно скачать файл.</param>
    /// <returns>Полученные данные.</returns>
    Task<DownloadFileResult> DownloadFileAsync(string filePath, FileRange fileRange);

    /// <summary>
    /// Удаляет файл из хранилища.
    /// </summary>
    /// <param name="filePath">Путь до файла.</param>
    /// <param name="permanently">Требуется ли полное удаление файла.</param>
    Task DeleteFileAsync(string filePath, bool permanently = false);


    /// <summary>
    /// Перемещает файл из одного места в другое.
    /// </summary>
    /// <param name="filePath">Путь до файла.</param>
    /// <param name="newPath">Путь, куда требуется переместить файл.</param>
    Task MoveToAsync(string filePath, string newPath);
  }
