/*
 * Maps one survey question choice to its stored procedures. The ID constructor loads text, owning
 * question, point and display order. Save inserts through ExecuteNonQuery and never reads back an
 * ID, so QuestionChoiceID is unchanged after Save. Update sends every field, including ID and
 * DisplayOrder. QuestionChoiceOtherText is neither loaded nor saved here;
 * Question.LoadSelectedChoiceByID fills it.
 */
using System;
using System.Data;
using System.Data.Common;
using MELRANEX.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace MELRANEX.Survey.BusinessLayer
{
	[Serializable]
	public class QuestionChoice
	{

		private int _questionChoiceID;
		private String _questionChoiceText;
		private int _point;
		private int _displayOrder;
		private int _questionID;
        /// <summary>
        /// Set only by Question.LoadSelectedChoiceByID in the shown code, from the stored answer.
        /// </summary>
        private string _questionChoiceOtherText;

		/// <summary>
		/// An unknown ID leaves every field at its default. Point and the other numeric columns
		/// must be non-null, or Convert.ToInt32 throws FormatException on the empty string.
		/// </summary>
		public QuestionChoice(int ID)
		{
			Database _db;
			_db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_CHOICE_LOAD);
			_db.AddInParameter(_dbCommand, "@pintQuestionChoiceID", System.Data.DbType.Int32,ID);
			DataSet _ds = new DataSet();
			_ds = _db.ExecuteDataSet(_dbCommand);
			if(_ds.Tables[0].Rows.Count>0)
			{
				this.QuestionChoiceID = ID;
				this.QuestionChoiceText = _ds.Tables[0].Rows[0]["SurveyQuestionChoiceText"].ToString();
				this.QuestionID = System.Convert.ToInt32(_ds.Tables[0].Rows[0]["SurveyQuestionID"].ToString());
				this.Point = System.Convert.ToInt32(_ds.Tables[0].Rows[0]["Point"].ToString());
				this.DisplayOrder = System.Convert.ToInt32(_ds.Tables[0].Rows[0]["DisplayOrderNumber"].ToString());
			}
			if(null !=_ds)
			{
				_ds = null;
			}
		}
		public QuestionChoice()
		{
		}

		public int DisplayOrder
		{
				get{return _displayOrder;}
				set{_displayOrder = value;}
		}
		public int QuestionChoiceID
		{
				get{return _questionChoiceID;}
				set{_questionChoiceID = value;}
		}

		public String QuestionChoiceText
		{
				get{return _questionChoiceText;}
				set{_questionChoiceText = value;}
		}

		public int Point
		{
				get{return _point;}
				set{_point = value;}
		}

		public int QuestionID
		{
				get{return _questionID;}
				set{_questionID = value;}
		}

        public string QuestionChoiceOtherText
        {
            get { return _questionChoiceOtherText; }
            set { _questionChoiceOtherText = value; }
        }
        
		/// <summary>
		/// Deletes by QuestionChoiceID, so the object must have been loaded or have its ID set.
		/// </summary>
		public bool Delete(){
			Database _db;
			_db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_CHOICE_DELETE);
			_db.AddInParameter(_dbCommand, "@pintQuestionChoiceID", System.Data.DbType.Int32, this.QuestionChoiceID);
			if(_db.ExecuteNonQuery(_dbCommand)>0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Sends text, question ID and point, but not DisplayOrder. True means at least one row was
		/// affected.
		/// </summary>
		public bool Save()
		{


			Database _db;
			_db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_CHOICE_INSERT);
			_db.AddInParameter(_dbCommand, "@pstrQuestionChoiceText", System.Data.DbType.String, this.QuestionChoiceText);
			_db.AddInParameter(_dbCommand, "@pintQuestionID", System.Data.DbType.Int32, this.QuestionID);
			_db.AddInParameter(_dbCommand, "@pintPoint", System.Data.DbType.Int32, this.Point);
			if(_db.ExecuteNonQuery(_dbCommand)>0)
			{
				return true;
			}
			else
			{
				return false;
			}

		}

		/// <summary>
		/// Needs a valid QuestionChoiceID, which comes from the loading constructor. An ID of 0
		/// updates whatever the procedure matches for 0.
		/// </summary>
		public bool Update()
		{
			Database _db;
			_db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
			DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_CHOICE_UPDATE);
			_db.AddInParameter(_dbCommand, "@pintQuestionChoiceID", System.Data.DbType.Int32, this.QuestionChoiceID);
			_db.AddInParameter(_dbCommand, "@pstrQuestionChoiceText", System.Data.DbType.String, this.QuestionChoiceText);
			_db.AddInParameter(_dbCommand, "@pintQuestionID", System.Data.DbType.Int32, this.QuestionID);
			_db.AddInParameter(_dbCommand, "@pintPoint", System.Data.DbType.Int32,this.Point);
			_db.AddInParameter(_dbCommand, "@pintDisplayOrder", System.Data.DbType.Int32, this.DisplayOrder);
			if(_db.ExecuteNonQuery(_dbCommand)>0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Creates a separate instance and leaves this one unchanged.
		/// </summary>
		public QuestionChoice LoadByID(int ID)
		{
			QuestionChoice _questionChoice = new QuestionChoice(ID);
			return _questionChoice;
		}
	}
}
