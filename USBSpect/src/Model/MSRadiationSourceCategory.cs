/*
 * Mirrors one radiation source category row as a model object, copying name, editability and ANSI
 * category in and out. A category built without a row has an empty Guid key until its first save
 * inserts a row and reads back that row's id, so later saves update the same row.
 */
using SpectDB;
using System;
using System.Drawing;



namespace USBSpect.Model
{
	public class MSRadiationSourceCategory : RadiationSourceCategory, IDBCollectionObject<DBRadiationSourceCategory, System.Guid>
	{
		Guid go;

		public Guid DBId
		{
			get
			{
				return go;
			}
			private set
			{
				if (go == value)
					return;
				go = value;
			}
		}

		#region Constructors
		static MSRadiationSourceCategory()
		{
		}
		public MSRadiationSourceCategory()
		{
			this.DBId = Guid.Empty;
		}
		public MSRadiationSourceCategory(DBRadiationSourceCategory dbcat)
		{
			Name = dbcat.Name;
			DBId = dbcat.RadiationSourceCategoryID;
			IsUserEditable = dbcat.IsUserEditable;
			AnsiCategory = dbcat.AnsiCategory;
		}

		#endregion
		#region DB Methods

		static Bitmap emptyBitmap = null;

		/// <summary>
		/// Returns a transparent 16x16 placeholder when the category is not user-editable and the
		/// Tick resource otherwise; the placeholder is created once and shared by every instance.
		/// </summary>
		public Bitmap IsUserEditableImage
		{
			get
			{
				if (emptyBitmap == null)
				{
					emptyBitmap = new Bitmap(16, 16);
					emptyBitmap.MakeTransparent();
				}
				return (IsUserEditable == false ? emptyBitmap : USBSpect.Properties.Resources.Tick);
			}
		}
		public void SaveToDB()
		{
			using (DBContext context = DB.CreateContext())
			{
				SaveToDB(context);
			}
		}
		public DBRadiationSourceCategory SaveToDB(DBContext context)
		{
			DBRadiationSourceCategory dbObj = null;

			bool isNew = false;
			// An empty id, or an id with no matching row, falls through to inserting a new row.
			if (DBId != Guid.Empty)
			{
				dbObj = context.GetRadiationSourceCategory(DBId);
			}
			if (dbObj == null)
			{
				dbObj = new DBRadiationSourceCategory();
				context.RadiationSourceCategorys.InsertOnSubmit(dbObj);
				isNew = true;
			}
			dbObj.Name = Name;

			dbObj.IsUserEditable = IsUserEditable;
			dbObj.AnsiCategory = AnsiCategory;
			context.SubmitChanges();
			if (isNew)
				DBId = dbObj.RadiationSourceCategoryID;
			return dbObj;
		}
		public void DeleteFromDB(DBContext context)
		{
			context.DeleteRadiationSourceCategory(DBId);
		}
		#endregion
	}
}
