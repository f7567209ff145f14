/*
 * Holds one report's catalog metadata (title, comment, creation and modification stamps, type,
 * series count, signature) as a serializable object that raises change notifications. Construct
 * builds an instance from a LORRIRIA.Database.Report record, Update refreshes it from a loaded
 * MTReport, and GetReport asks the owning MTReportCollection for the full report. Serialize and
 * Deserialize round-trip an instance as a byte array through SerializerHelper.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MTCommon;
using MTCommon.Extensions;
using LORRIRIA.Security;

namespace LORRIRIA.Reports
{
	/// <summary>
	///     ReportFileDB
	/// </summary>
	[Serializable]
	public class ReportFileDB : NotifyPropertyChangedBase
	{
		private string _Comment;
		private DateTime _Created;
		private DateTime _Modified;
		private string _CreateUser;
		private string _ModifiedUser;
		private int _ReportID;
		private string _Title;
		private int _SeriesCount;
		private Signature _SignedUser;
		/// <summary>
		/// The owning collection, fixed at construction; GetReport depends on it to resolve the
		/// full report for this entry.
		/// </summary>
		private readonly MTReportCollection _parent;
		private ReportType _type;

		public ReportFileDB(MTReportCollection parent)
		{
			_parent = parent;
		}

		public string Comment
		{
			get { return _Comment; }
			set
			{
				if (value == _Comment) return;
				_Comment = value;
				OnPropertyChanged();
			}
		}

		public DateTime Created
		{
			get { return _Created; }
			set
			{
				if (value == _Created) return;
				_Created = value;
				OnPropertyChanged();
			}
		}

		public DateTime Modified
		{
			get { return _Modified; }
			set
			{
				if (value == _Modified) return;
				_Modified = value;
				OnPropertyChanged();
			}
		}

		public string CreateUser
		{
			get { return _CreateUser; }
			set
			{
				if (value == _CreateUser) return;
				_CreateUser = value;
				OnPropertyChanged();
			}
		}

		public string ModifiedUser
		{
			get { return _ModifiedUser; }
			set
			{
				if (value == _ModifiedUser) return;
				_ModifiedUser = value;
				OnPropertyChanged();
			}
		}

		public int ReportID
		{
			get { return _ReportID; }
			// Unlike the other setters, this one neither compares nor raises a notification, so a
			// binding to ReportID is not refreshed when it is reassigned.
			set
			{
				_ReportID = value;
			}
		}

		public string Title
		{
			get { return _Title; }
			set
			{
				if (value == _Title) return;
				_Title = value;
				OnPropertyChanged();
			}
		}

		public int SeriesCount
		{
			get { return _SeriesCount; }
			set
			{
				if (value == _SeriesCount) return;
				_SeriesCount = value;
				OnPropertyChanged();
			}
		}

		public Signature SignedUser
		{
			get { return _SignedUser; }
			set
			{
				if (value == _SignedUser) return;
				_SignedUser = value;
				OnPropertyChanged();
			}
		}

		public MTReport GetReport()
		{
			// Passes this entry to the parent collection, so which report comes back is decided by
			// the collection, not by anything stored here.
			return _parent.GetReport(this);
		}

		public ReportType Type
		{
			get { return _type; }
			set
			{
				if (value == _type) return;
				_type = value;
				OnPropertyChanged();
			}
		}

		#region Construction

		public static ReportFileDB Construct(LORRIRIA.Database.Report report, MTReportCollection parent, int key)
		{
			// ReportID comes from the key argument rather than from the record, the stored
			// timestamps are converted with FromUTCBinary, SeriesCount is the number of dataset
			// view states in the record's collection, and the signature is rebuilt by
			// Signature.Deserialize.
			return new ReportFileDB(parent)
				{

					Comment = report.Comment,
					Created = report.Created.FromUTCBinary(),
					Modified = report.Modified.FromUTCBinary(),
					CreateUser = report.CreateUser,
					ModifiedUser = report.ModifiedUser,
					Title = report.Title,
					ReportID = key,
					Type = (ReportType)report.Type,
					SeriesCount = report.Collection.DatasetViewStates.Count,
					SignedUser = Signature.Deserialize(report.Signatures)
				};
		}

		#endregion

		#region Update
		/// <summary>
		/// ReportID, SeriesCount and SignedUser are left untouched here, so after an update they
		/// still hold the values set by Construct or earlier assignments.
		/// </summary>
		public void Update(MTReport report)
		{
			Comment = report.Comment;
			Created = report.CreatedDate;
			Modified = report.ModifiedDate;
			CreateUser = report.CreationUser;
			ModifiedUser = report.LastModifiedUser;
			Title = report.Title;
			Type = report.Type;
		}

		#endregion

		#region static methods

		/// <summary>
		/// This method takes an array of bytes and deserializes it to 
		/// an instance of ReportFileDB using the SerializerHelper.
		/// </summary>
		/// <param name="inbytes">Array that contains the serialized bytes.</param>
		/// <returns>ReportFileDB from the serialized inbytes.</returns>
		public static ReportFileDB Deserialize(byte[] inbytes)
		{
			// If the bytes deserialize to an object of another type, the explicit cast throws
			// InvalidCastException; a null result is returned as null.
			return (ReportFileDB)LORRIRIA.Helper_Classes.SerializerHelper.DeserializeFromFile(inbytes);
		}

		/// <summary>
		/// This method serializes this instance to 
		/// an array of bytes using the SerializerHelper.
		/// </summary>
		public byte[] Serialize()
		{
			return LORRIRIA.Helper_Classes.SerializerHelper.SerializeToFile(this);
		}

		#endregion

	}
}
