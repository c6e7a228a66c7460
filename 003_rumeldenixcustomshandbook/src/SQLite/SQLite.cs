using System;
using System.Linq.Expressions;
using System.Collections.Concurrent;

// ReSharper disable InconsistentNaming
// ReSharper disable BuiltInTypeReferenceStyle

namespace ru.meldenix.customs.handbook.SQLite
{
  /// <summary>
  /// Values follow SQLite's native open flags and are passed to open as is.
  /// </summary>
  [Flags]
  public enum SQLiteOpenFlags
  {
    ReadOnly = 1, // Open the database for reading only.

    ReadWrite = 2, // Open the database for reading and writing.

    Create = 4, // When opening the database, create it if the database doesn't exist.

    NoMutex = 0x8000, // Open the database in non-serialized mode.

    FullMutex = 0x10000, // Open the database in serialized mode.

    SharedCache = 0x20000, // Open the database with a shared cache.

    PrivateCache = 0x40000, // Open the database with a private cache.

    /// <summary>
    /// The Protection values share one field, 0x00100000 to 0x00400000, and are not independent
    /// bits.
    /// </summary>
    ProtectionComplete = 0x00100000,

    ProtectionCompleteUnlessOpen = 0x00200000,

    ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,

    ProtectionNone = 0x00400000
  }

  public enum CreateTableResult
  {
    Created,
    Migrated,
  }

  public enum NotifyTableChangedAction
  {
    Insert,
    Update,
    Delete,
  }

  /// <summary>
  /// AllImplicit equals ImplicitPK or ImplicitIndex, 1 | 2 = 3.
  /// </summary>
  [Flags]
  public enum CreateFlags
  {
    None = 0,
    ImplicitPK = 1, // create a primary key for field with ColumnAttribute
    ImplicitIndex = 2, // create an index for fields with column name & ForeignKeyAttribute

    AllImplicit = 3, // do both above

    AutoIncPK = 4, // force PK field to be auto inc

    /// <summary>
    /// Selects the full-text engine for the created table.
    /// </summary>
    FullTextSearch3 = 256,
    FullTextSearch4 = 512
  }
}
