/*
 * Maps a survey question group, and through it a whole tree of questions and choices, to stored
 * procedures. Loading by ID cascades: the group row is read, each question is loaded by its ID,
 * and each question loads its choices, one query per object. Save inserts the group, stamps the
 * returned ID onto every question, and each question's Save inserts its own choices. Update walks
 * the same tree. This code opens no transaction, so rows inserted before a failure are left in
 * place.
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
    public class QuestionGroup
    {
        private int _questionGroupID;
        private String _questionGroupName;
        private String _description;
        private SurveyType _surveyType;
        private int _displayOrder;

        /// <summary>
        /// Keyed by display order text plus question ID. It is null when the group has no
        /// questions, and SaveQuestions iterates it without a null check.
        /// </summary>
        private SortedList _questions;


        public QuestionGroup(int ID)
        {
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_GROUP_LOAD);
            _db.AddInParameter(_dbCommand, "@pintQuestionGroupID", System.Data.DbType.Int32, ID);
            DataSet _ds = new DataSet();
            _ds = _db.ExecuteDataSet(_dbCommand);
            if (_ds.Tables[0].Rows.Count > 0)
            {
                this.QuestionGroupID = ID;
                this.QuestionGroupName = _ds.Tables[0].Rows[0]["SurveyQuestionGroupName"].ToString();
                this.Description = _ds.Tables[0].Rows[0]["Description"].ToString();
                this.DisplayOrder = System.Convert.ToInt32(_ds.Tables[0].Rows[0]["DisplayOrderNumber"].ToString());
                // Stored values 0 and 1 map to named SurveyType members; other values cast to
                // unnamed values.
                this.SurveyType = (SurveyType)System.Convert.ToInt32(_ds.Tables[0].Rows[0]["SurveyType"].ToString());

                // QuestionGroupID must be set before this call, because the query uses
                // this.QuestionGroupID.
                this.Questions = LoadQuestionsByGroupID();
            }
            if (null != _ds)
            {
                _ds = null;
            }
        }
        public QuestionGroup()
        {
        }

        public int QuestionGroupID
        {
            get { return _questionGroupID; }
            set { _questionGroupID = value; }
        }

        public String QuestionGroupName
        {
            get { return _questionGroupName; }
            set { _questionGroupName = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public SurveyType SurveyType
        {
            get { return _surveyType; }
            set { _surveyType = value; }
        }

        public int DisplayOrder
        {
            get { return _displayOrder; }
            set { _displayOrder = value; }
        }

        public SortedList Questions
        {
            get { return _questions; }
            set { _questions = value; }
        }

        /// <summary>
        /// For example, if the insert returns 12, the group becomes 12 and every question is saved
        /// with group 12. Each question then gets its own new ID and passes it to its choices. A
        /// failure anywhere down the tree returns false.
        /// </summary>
        public bool Save()
        {
            int _save = 0;
            _save = SaveQuestionGroupInfo();
            if (_save > 0)
            {
                this.QuestionGroupID = _save;
                return SaveQuestions();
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
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_GROUP_DELETE);
            _db.AddInParameter(_dbCommand, "@pintQuestionGroupID", System.Data.DbType.Int32, this.QuestionGroupID);
            // Success means at least one row was affected; only the group procedure is called
            // here.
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
            // Questions are updated only when the group row update affected a row. Each
            // Question.Update in turn updates that question's choices.
            if (UpdateQuestionGroupInfo())
            {
                return UpdateQuestions();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a separate instance and leaves this one unchanged. An unknown ID gives
        /// QuestionGroupID 0 and null Questions.
        /// </summary>
        public QuestionGroup LoadByID(int ID)
        {
            QuestionGroup _questionGroup = new QuestionGroup(ID);
            return _questionGroup;
        }

        /// <summary>
        /// Each row constructs a Question by ID, which runs its own query and another for every
        /// choice. A large group therefore issues many calls.
        /// </summary>
        private SortedList LoadQuestionsByGroupID()
        {
            Question _question;
            SortedList _sortedList = new SortedList();

            _question = new Question();
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_LOAD_BY_GROUP_ID);
            _db.AddInParameter(_dbCommand, "@pintQuestionGroupID", System.Data.DbType.Int32, this.QuestionGroupID);
            DataSet _ds = new DataSet();
            _ds = _db.ExecuteDataSet(_dbCommand);
            if (_ds.Tables[0].Rows.Count > 0)
            {
                _sortedList = new SortedList();
                foreach (DataRow _dr in _ds.Tables[0].Rows)
                {
                    _question = new Question(System.Convert.ToInt32(_dr["SurveyQuestionID"].ToString()));
                    // The question ID suffix keeps keys distinct when display orders repeat, since
                    // SortedList.Add throws on a duplicate key.
                    _sortedList.Add(CommonFactory.ThreeDigit(_question.DisplayOrder.ToString()) + "-" + _question.QuestionID, _question);
                }
            }
            if (null != _ds)
            {
                _ds = null;
            }
            if (null != _question)
            {
                _question = null;
            }
            // An empty result becomes null, not an empty list.
            if (_sortedList.Count == 0)
            {
                return null;
            }
            return _sortedList;
        }

        /// <summary>
        /// Unlike the question insert, this one sends DisplayOrder. The scalar is taken as the new
        /// group ID, and a null result converts to 0, which Save treats as failure.
        /// </summary>
        private int SaveQuestionGroupInfo()
        {
            int _save = 0;
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_GROUP_INSERT);
            _db.AddInParameter(_dbCommand, "@pstrQuestionGroupName", System.Data.DbType.String,this.QuestionGroupName);
            _db.AddInParameter(_dbCommand, "@pstrDescription", System.Data.DbType.String, this.Description);
            _db.AddInParameter(_dbCommand, "@pintSurveyTypeID", System.Data.DbType.Int32, System.Convert.ToInt32(this.SurveyType));
            _db.AddInParameter(_dbCommand, "@pintDisplayOrder", System.Data.DbType.Int32, this.DisplayOrder);
            _save = System.Convert.ToInt32(_db.ExecuteScalar(_dbCommand));
            return _save;
        }

        /// <summary>
        /// A failed question's Save stops the loop and yields false, as does an empty list.
        /// </summary>
        private bool SaveQuestions()
        {
            Question _question;
            bool _save = false;
            foreach (DictionaryEntry _de in this.Questions)
            {
                _question = (Question)_de.Value;
                // The question's insert sends QuestionGroupID, so the new group ID must be set
                // before Save.
                _question.QuestionGroupID=this.QuestionGroupID;
                _save = _question.Save();
                if (!_save)
                {
                    break;
                }
            }
            return _save;
        }


        private bool UpdateQuestionGroupInfo()
        {
            Database _db;
            _db = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand _dbCommand = _db.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_GROUP_UPDATE);
            _db.AddInParameter(_dbCommand, "@pintQuestionGroupID", System.Data.DbType.Int32, QuestionGroupID);
            _db.AddInParameter(_dbCommand, "@pstrQuestionGroupName", System.Data.DbType.String, this.QuestionGroupName);
            _db.AddInParameter(_dbCommand, "@pstrDescription", System.Data.DbType.String, this.Description);
            _db.AddInParameter(_dbCommand, "@pintSurveyTypeID", System.Data.DbType.Int32, System.Convert.ToInt32(this.SurveyType));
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
        /// Returns false when Questions is null or empty; otherwise it returns only the last
        /// question's Update.
        /// </summary>
        private bool UpdateQuestions()
        {
            Question _question;
            bool _save = false;
            if (this.Questions != null)
                foreach (DictionaryEntry _de in this.Questions)
                {
                    _question = (Question)_de.Value;
                    _save = _question.Update();
                }
            return _save;
        }
    }
}
