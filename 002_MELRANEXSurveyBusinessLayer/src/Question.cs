/*
 * Maps one survey question and its choices to and from stored procedures through the Enterprise
 * Library Database. The ID constructor reads the question row, then loads every choice by its own
 * ID into a SortedList. Save inserts the question, takes the new ID from the scalar result, and
 * stamps it onto each choice before inserting that choice. Update works the same way on existing
 * rows. LoadSelectedChoiceByID reads the answer stored for one survey. Every method opens its own
 * Database from CONNECTION_STRING_NAME, so calls share no connection state.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using MELRANEX.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace MELRANEX.Survey.BusinessLayer
{
    [Serializable]
    public class Question
    {
        private int _questionID;
        private String _questionText;
        private int _questionGroupID;
        /// <summary>
        /// Keyed by display order text plus choice ID. It is null when no choices were loaded. Save
        /// iterates it without a null check, so it must be set before Save; Update skips it when it
        /// is null.
        /// </summary>
        private SortedList _choices;
        /// <summary>
        /// No shown method assigns this. LoadSelectedChoiceByID returns its choice instead of
        /// storing it here.
        /// </summary>
        private QuestionChoice _selectedChoice;
        private int _displayOrder;
        private QuestionType _questionType;
        private int _questionNumber;


        /// <summary>
        /// When no row comes back, the object keeps its defaults: ID 0, null text and null Choices.
        /// Numeric columns go through ToString and Convert.ToInt32, so a DBNull value becomes ""
        /// and throws FormatException.
        /// </summary>
        public Question(int ID)
        {
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_LOAD);
            _db.AddInParameter(_dbCommand, "@pintQuestionID", System.Data.DbType.Int32, ID);
            DataSet _ds = new DataSet();
            _ds = _db.ExecuteDataSet(_dbCommand);
            if (_ds.Tables[0].Rows.Count > 0)
            {
                this.QuestionID = ID;
                this.QuestionText = _ds.Tables[0].Rows[0]["SurveyQuestionText"].ToString();
                this.QuestionNumber = System.Convert.ToInt32(_ds.Tables[0].Rows[0]["SurveyQuestionNumber"].ToString());
                this.QuestionType = (QuestionType)System.Convert.ToInt32(_ds.Tables[0].Rows[0]["SurveyQuestionFieldTypeID"].ToString());
                this.QuestionGroupID = System.Convert.ToInt32(_ds.Tables[0].Rows[0]["SurveyQuestionGroupID"].ToString());
                this.DisplayOrder = System.Convert.ToInt32(_ds.Tables[0].Rows[0]["DisplayOrderNumber"].ToString());
                // QuestionID must be assigned first, because LoadChoicesByQuestionID queries by
                // this.QuestionID.
                this.Choices = LoadChoicesByQuestionID();
            }
            if (null != _ds)
            {
                _ds = null;
            }
        }

        public Question()
        {
        }

        public int QuestionGroupID
        {
            get { return _questionGroupID; }
            set { _questionGroupID = value; }
        }

        public SortedList Choices
        {
            get { return _choices; }
            set { _choices = value; }
        }

        public int QuestionID
        {
            get { return _questionID; }
            set { _questionID = value; }
        }

        public String QuestionText
        {
            get { return _questionText; }
            set { _questionText = value; }
        }

        public QuestionChoice SelectedChoice
        {
            get { return _selectedChoice; }
            set { _selectedChoice = value; }
        }

        public int DisplayOrder
        {
            get { return _displayOrder; }
            set { _displayOrder = value; }
        }

        public QuestionType QuestionType
        {
            get { return _questionType; }
            set { _questionType = value; }
        }

        public int QuestionNumber
        {
            get { return _questionNumber; }
            set { _questionNumber = value; }
        }

        /// <summary>
        /// The insert must run before the choices are saved, because they need the new ID. For
        /// example, if the insert returns 57, QuestionID becomes 57 and every choice is saved with
        /// QuestionID 57. A result of 0 or less stops here with false, and no choice is saved.
        /// </summary>
        public bool Save()
        {
            int _save = 0;
            _save = SaveQuestionInfo();
            if (_save > 0)
            {
                this.QuestionID = _save;
                return SaveQuestionChoices();
            }
            else
            {
                return false;
            }
        }

        public bool Delete()
        {
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_DELETE);
            _db.AddInParameter(_dbCommand, "@pintQuestionID", System.Data.DbType.Int32, this.QuestionID);
            // Success means the procedure reported at least one affected row.
            if (_db.ExecuteNonQuery(_dbCommand) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Update()
        {
            // Choices are updated only when the question row update affected a row.
            if (UpdateQuestionInfo())
            {
                return UpdateQuestionChoices();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a separate instance and leaves this one unchanged. An unknown ID yields a
        /// Question with QuestionID 0.
        /// </summary>
        public Question LoadByID(int ID)
        {
            Question _question = new Question(ID);
            return _question;
        }

        /// <summary>
        /// Runs one query for the choice IDs, then one further query per choice through the
        /// QuestionChoice(int) constructor.
        /// </summary>
        private SortedList LoadChoicesByQuestionID()
        {
            QuestionChoice _questionChoice;
            SortedList _sortedList = new SortedList();

            _questionChoice = new QuestionChoice();
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_CHOICE_LOAD_BY_QUESTION_ID);
            _db.AddInParameter(_dbCommand, "@pintQuestionID", System.Data.DbType.Int32, this.QuestionID);
            DataSet _ds = new DataSet();
            _ds = _db.ExecuteDataSet(_dbCommand);
            if (_ds.Tables[0].Rows.Count > 0)
            {
                _sortedList = new SortedList();
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _questionChoice = new QuestionChoice(System.Convert.ToInt32(_dr["SurveyQuestionChoiceID"].ToString()));
                    // The trailing choice ID keeps keys distinct when two choices share a display
                    // order, since SortedList.Add throws on a duplicate key. The list is ordered
                    // by this string key, not numerically.
                    _sortedList.Add(CommonFactory.ThreeDigit(_questionChoice.DisplayOrder.ToString()) + "-" + _questionChoice.QuestionChoiceID, _questionChoice);
                }
            }
            if (null != _ds)
            {
                _ds = null;
            }
            if (null != _questionChoice)
            {
                _questionChoice = null;
            }
            // Returns null instead of an empty list, which callers must handle.
            if (_sortedList.Count == 0)
            {
                return null;
            }
            return _sortedList;
        }

        /// <summary>
        /// A failed choice's Save stops the loop and yields false; with no choices the result is
        /// false.
        /// </summary>
        private bool SaveQuestionChoices()
        {
            QuestionChoice _questionChoice;
            bool _save = false;
            foreach (DictionaryEntry _de in Choices)
            {
                _questionChoice = (QuestionChoice)_de.Value;
                // Choices built in memory carry no question ID until this step.
                // QuestionChoice.Save sends QuestionID with the insert.
                _questionChoice.QuestionID = this.QuestionID;
                _save = _questionChoice.Save();
                if (!_save)
                {
                    break;
                }
            }
            return _save;
        }

        /// <summary>
        /// The stored procedure's scalar is read as the new question ID. A null scalar converts to
        /// 0, which Save treats as failure. DisplayOrder is not sent on insert.
        /// </summary>
        private int SaveQuestionInfo()
        {
            int _save = 0;
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_INSERT);
            _db.AddInParameter(_dbCommand, "@pstrQuestionText", System.Data.DbType.String, this.QuestionText);
            _db.AddInParameter(_dbCommand, "@pstrQuestionNumber", System.Data.DbType.Int32, this.QuestionNumber);
            _db.AddInParameter(_dbCommand, "@pintQuestionTypeID", System.Data.DbType.Int32, System.Convert.ToInt32(this.QuestionType));
            _db.AddInParameter(_dbCommand, "@pintQuestionGroupID", System.Data.DbType.Int32, this.QuestionGroupID);
            _save = System.Convert.ToInt32(_db.ExecuteScalar(_dbCommand));
            return _save;

        }

        private bool UpdateQuestionInfo()
        {
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_UPDATE);
            _db.AddInParameter(_dbCommand, "@pintQuestionID", System.Data.DbType.Int32, this.QuestionID);
            _db.AddInParameter(_dbCommand, "@pstrQuestionText", System.Data.DbType.String, this.QuestionText);
            _db.AddInParameter(_dbCommand, "@pintQuestionNumber", System.Data.DbType.Int32, this.QuestionNumber);
            _db.AddInParameter(_dbCommand, "@pintQuestionTypeID", System.Data.DbType.Int32, System.Convert.ToInt32(this.QuestionType));
            _db.AddInParameter(_dbCommand, "@pintQuestionGroupID", System.Data.DbType.Int32, this.QuestionGroupID);
            _db.AddInParameter(_dbCommand, "@pintDisplayOrder", System.Data.DbType.Int32, this.DisplayOrder);
            // True when at least one row was affected.
            if (_db.ExecuteNonQuery(_dbCommand) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Only the last choice's Update decides the result, because earlier results are
        /// overwritten. A null or empty Choices gives false, so Update reports false for a question
        /// without choices even after its row was updated.
        /// </summary>
        private bool UpdateQuestionChoices()
        {

            QuestionChoice _questionChoice;
            bool _save = false;
            if (this.Choices != null)
                foreach (DictionaryEntry _de in this.Choices)
                {
                    _questionChoice = (QuestionChoice)_de.Value;
                    _save = _questionChoice.Update();
                }
            return _save;

        }

        public QuestionChoice LoadSelectedChoiceByID(int SurveyID)
        {
            int _choiceID = 0;
            String _text = "";
            QuestionChoice _questionChoice = new QuestionChoice();
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_INSTANCE_QUESTION_ANSWER_LOAD);
            _db.AddInParameter(_dbCommand, "@pintQuestionID", System.Data.DbType.Int32, this.QuestionID);
            _db.AddInParameter(_dbCommand, "@pintSurveyID", System.Data.DbType.Int32, SurveyID);
            DataSet _ds = new DataSet();
            _ds = _db.ExecuteDataSet(_dbCommand);
            if (_ds.Tables[0].Rows.Count > 0)
            {
                // A DBNull choice ID converts to "" and is mapped to 0 instead of throwing.
                if (_ds.Tables[0].Rows[0]["SurveyQuestionChoiceID"].ToString() != "")
                {
                    _choiceID = System.Convert.ToInt32(_ds.Tables[0].Rows[0]["SurveyQuestionChoiceID"].ToString());
                }
                else
                {
                    _choiceID = 0;
                }
                _text = _ds.Tables[0].Rows[0]["SurveyQuestionChoiceOtherText"].ToString();
                // Choice ID 0 still runs a load query. If that finds no row, only
                // QuestionChoiceOtherText is filled. For example, a null choice ID with other text
                // "x" yields ID 0 and text "x".
                _questionChoice = new QuestionChoice(_choiceID);
                _questionChoice.QuestionChoiceOtherText = _text;

            }
            if (null != _ds)
            {
                _ds = null;
            }
            return _questionChoice;
        }

    }
}
