using System;
using System.IO;
using MsgPack;

namespace VelveRix
{
	/// <summary>
	/// Saves and deletes save data by class, for callers that hold only the Type.
	/// </summary>
	public static class SaveDataAccessor
	{
		public enum LoadResult
		{
			Success,
			NotFound,
			Error,
		}

		public static bool Save(Type type)
		{
			return (bool)Accessor(type).GetMethod("Save").Invoke(null, null);
		}

		public static void Delete(Type type)
		{
			Accessor(type).GetMethod("Delete").Invoke(null, null);
		}

		private static Type Accessor(Type type)
		{
			return typeof(SaveDataAccessor<>).MakeGenericType(type);
		}
	}

	/// <summary>
	/// The save data of one class, kept in memory as Data and in the file SaveDataSetting names for
	/// the class: under the cache or storage path, in SaveDataSetting.Directory. The file is the
	/// MsgPack map of the public fields.
	/// </summary>
	public static class SaveDataAccessor<T> where T : SaveDataBase, new()
	{
		private static T data;

		/// <summary>
		/// A new T until something is loaded or set.
		/// </summary>
		public static T Data
		{
			get
			{
				if (null == data)
				{
					data = new T();
				}
				return data;
			}
			set { data = value; }
		}

		/// <summary>
		/// True once Load has run: Data then holds the file's data, or a new T when the file is
		/// missing or broken.
		/// </summary>
		public static bool IsLoaded { get; private set; }

		public static SaveDataAccessor.LoadResult LastLoadResult { get; private set; }

		public static string LastExceptionMessage { get; private set; }

		private static string FilePath
		{
			get
			{
				string name = typeof(T).FullName;
				string root = SaveDataSetting.IsCacheData(name) ? FileAccessor.CachePath : FileAccessor.StoragePath;
				return Path.Combine(root, SaveDataSetting.Directory, SaveDataSetting.GetFilename(name) ?? name);
			}
		}

		public static bool Load()
		{
			IsLoaded = true;
			data = null;
			try
			{
				byte[] bytes = FileAccessor.LoadBytes(FilePath);
				if (null == bytes)
				{
					LastLoadResult = SaveDataAccessor.LoadResult.NotFound;
					return false;
				}
				data = new ObjectPacker().Unpack<T>(bytes);
				LastLoadResult = SaveDataAccessor.LoadResult.Success;
				return true;
			}
			catch (Exception e)
			{
				LastExceptionMessage = e.Message;
				LastLoadResult = SaveDataAccessor.LoadResult.Error;
				return false;
			}
		}

		public static bool Save()
		{
			try
			{
				FileAccessor.SaveBytes(FilePath, new ObjectPacker().Pack(Data));
				return true;
			}
			catch (Exception e)
			{
				LastExceptionMessage = e.Message;
				return false;
			}
		}

		/// <summary>
		/// Removes the file and forgets Data; the next Load starts again.
		/// </summary>
		public static void Delete()
		{
			string path = FilePath;
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			data = null;
			IsLoaded = false;
		}
	}
}
