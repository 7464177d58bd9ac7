using MELRANEX.Common;
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace MELRANEX.Survey.BusinessLayer {
    /// <summary>
    /// Business Logic Layer for Survey
    /// </summary>
    [Serializable]
    public class Survey {
        #region Properties
        private int _surveyID;
        /// <summary>
        /// Holds the Survey properties
        /// </summary>
        private DateTime _surveyDate;
        private Gender _gender;
        private EducationLevel _educationLevel;
        private string _occupation;
        private SocialSecurity _socialSecurity;
        private IncomingWay _incomingWay;
        private SortedList _departments;
        private int _institutionID;
        private SurveyType _surveyType;
        private SortedList _questionGroups;
        private int _totalPoint;
        private int _recorderID;
        private DateTime _recordedDate;
        private int _age;
        private SortedList _questionAnswers;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor with arguments
        /// </summary>
        /// <param name="ID Value"></param>
        public Survey( int ID ) {
            // Database Connection String is taken here:
            Database DB = DatabaseFactory.CreateDatabase( Constants.CONNECTION_STRING_NAME );
            DbCommand DBC = DB.GetStoredProcCommand( Constants.SP_SURVEY_SURVEY_INSTANCE_LOAD );
            DB.AddInParameter( DBC, "@pintSurveyID", DbType.Int32, ID );
            DataSet DS = new DataSet();
            DS = DB.ExecuteDataSet(DBC); 

            // If the desired survey ID exists
            if(DS.Tables[0].Rows.Count > 0) {
                    // takes Survey values from the database 
                    SurveyID = Convert.ToInt32(DS.Tables[0].Rows[0]["SurveyInstanceID"].ToString());
                    // If no row matches the ID, every field keeps its default value, and the
                    // collections stay null.
                    InstitutionID = Convert.ToInt32(DS.Tables[0].Rows[0]["InstitutionID"].ToString());
                    SurveyDate = Convert.ToDateTime(DS.Tables[0].Rows[0]["ApplicationDate"].ToString());
                    Gender = (Gender) Convert.ToInt32(DS.Tables[0].Rows[0]["Gender"].ToString());
                    Age = Convert.ToInt32(DS.Tables[0].Rows[0]["Age"].ToString());
                    Occupation = DS.Tables[0].Rows[0]["Occupation"].ToString();
                    EducationLevel = (EducationLevel) Convert.ToInt32(DS.Tables[0].Rows[0]["EducationLevel"].ToString());
                    SocialSecurity = (SocialSecurity) Convert.ToInt32(DS.Tables[0].Rows[0]["SocialSecurity"].ToString());
                    IncomingWay = (IncomingWay) Convert.ToInt32(DS.Tables[0].Rows[0]["IncomingWay"].ToString());
                    TotalPoint = Convert.ToInt32( DS.Tables[0].Rows[0]["TotalPoint"].ToString());
                    SurveyType = (SurveyType) Convert.ToInt32(DS.Tables[0].Rows[0]["SurveyType"].ToString()); 
                    RecorderID = Convert.ToInt32(DS.Tables[0].Rows[0]["RecorderID"].ToString());
                    RecordedDate = Convert.ToDateTime(DS.Tables[0].Rows[0]["RecordedDate"].ToString());

                    // Departments are set here:
                    Departments =  LoadDepartmentsByID();
                    
                    // Question Groups are set here:
                    QuestionGroups = LoadQuestionGroupsBySurveyID();
                    
                    // Selected Question Answers are set in QuestionGroups for view
                    SelectedQuestionAnswers();

                    // QuestionAnswerList are filled accoriding to the selections of the user
                    FillQuestionAnswersList();
            }

            if( null != DS ) {
                DS = null;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public Survey() { }

        /// <summary>
        /// Constructor with the survey type
        /// </summary>
        /// <param name="SurveyType"></param>
        public Survey(SurveyType SurveyType)
        {
            // SurveyType must be set first, because the question group load reads it as its
            // parameter.
            this.SurveyType = SurveyType;
            QuestionGroups = LoadQuestionGroupsBySurveyType();
            // For a new survey no choice has been selected yet, so each question's entry in the
            // answer list is null unless Question supplies a default.
            FillQuestionAnswersList();
        }

        #endregion

        #region Getter - Setter

        public SortedList Departments {
            set{_departments = value;}
            get{ return _departments;}
        }

        public EducationLevel EducationLevel {
            set{_educationLevel = value;}
            get{ return _educationLevel;}
        }

        public Gender Gender {
            set{_gender = value;}
            get{ return _gender;}
        }

        public IncomingWay IncomingWay {
            set{_incomingWay = value;}
            get{ return _incomingWay;}
        }

        public int InstitutionID {
            set{_institutionID = value;}
            get{ return _institutionID;}
        }

        public string Occupation {
            set{_occupation = value;}
            get{ return _occupation;}
        }

        public SocialSecurity SocialSecurity {
            set{_socialSecurity = value;}
            get{ return _socialSecurity;}
        }

        public DateTime SurveyDate {
            set{_surveyDate = value;}
            get{ return _surveyDate;}
        }

        public int SurveyID {
            set{_surveyID = value;}
            get{ return _surveyID;}
        }

        public SurveyType SurveyType {
            set{_surveyType = value;}
            get{ return _surveyType;}
        }

        public SortedList QuestionGroups {
            set{_questionGroups = value;}
            get{ return _questionGroups;}
        }

        public int TotalPoint {
            set{_totalPoint = value;}
            get{ return _totalPoint;}
        }
        public int RecorderID {
            set{_recorderID = value;}
            get{ return _recorderID;}
        }
        public DateTime RecordedDate {
            set{_recordedDate = value;}
            get{ return _recordedDate;}
        }

        public int Age {
            set{_age = value;}
            get{ return _age;}
        }
        public SortedList QuestionAnswers {
            set{_questionAnswers = value;}
            get{ return _questionAnswers;}
        }

        #endregion
       
        #region Save & Delete Methods
        /// <summary>
        /// This method inserts & updates the data into the DataBase.
        /// </summary>
        public bool Save() {            
           
            int savedSurveyID = 0;

            // The steps run in one transaction, so a failure part way leaves no rows behind.
            using( TransactionScope scope = new TransactionScope() ) {
                // Insert Survey Info
                savedSurveyID = SaveSurveyInfo();

                // Departments and answers are written only after the insert has returned a positive
                // new ID, because both are keyed by SurveyID.
                if(  savedSurveyID > 0 ) {
                    SurveyID = savedSurveyID;

                    // Insert Survey Departments
                    if( SaveDepartments() ) {

                        // Insert Survey Answers
                        if( SaveSurveyAnswers() ) {
                            scope.Complete();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This method deletes a survey, survey departments & survey answers from the DataBase.
        /// </summary>
        /// <returns></returns>
        public bool Delete() {

            Database     DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand    DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_SURVEY_DELETE);
            DB.AddInParameter(DBC, "@pintSurveyID", DbType.Int32, SurveyID);

            // Success depends on the procedure reporting more than zero affected rows.
            if(DB.ExecuteNonQuery(DBC) > 0) {
                return true;
            }
            return false;            
        }

        /// <summary>
        /// This method updates a survey, survey departments & survey answers in the DataBase.
        /// </summary>
        public bool Update() 
        {
            // As in Save, a failed step leaves the survey as it was.
            using (TransactionScope scope = new TransactionScope())
            {
                //Update Survey Info
                if(UpdateSurveyInfo())
                {
                    //Update Survey Departmets
                    if(UpdateDepartments())
                    {
                        if(UpdateSurveyAnswers())
                        {
                            scope.Complete();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This methods loads a Survey object by ID
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public Survey LoadByID(int ID) {
            // Always builds and returns a new instance; the instance this is called on is left
            // unchanged.
            Survey survey = new Survey(ID);
            return survey;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// This method gets all question groups of the Survey according to its SurveyType
        /// </summary>
        /// <returns></returns>
        private SortedList LoadQuestionGroupsBySurveyID() {
            // Question groups depend only on SurveyType, which must already have been loaded, so
            // the groups of a loaded survey are the same as those of a new survey of that type.
            SortedList sl = LoadQuestionGroupsBySurveyType();
            return sl;
        }

        /// <summary>
        /// Loads each question's saved choice for this SurveyID. It has to run after QuestionGroups
        /// is set and before FillQuestionAnswersList, which copies these choices.
        /// </summary>
        private void SelectedQuestionAnswers()
        {
            if (null != QuestionGroups)
            {
                foreach (DictionaryEntry questionGroupDE in QuestionGroups)
                {
                    //Create and initiate Question Groups & the Answer List for each Question   
                    if (null != ((QuestionGroup)questionGroupDE.Value).Questions)
                    {
                        foreach (DictionaryEntry questionDE in ((QuestionGroup)questionGroupDE.Value).Questions)
                        {

                            ((Question)questionDE.Value).SelectedChoice = ((Question)questionDE.Value).LoadSelectedChoiceByID(SurveyID);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// This method gets all questions of the Survey according to the SurveyType in the database
        /// </summary>
        /// <returns></returns>
        private SortedList LoadQuestionGroupsBySurveyType() {
            SortedList sl;
            sl = new SortedList();
            QuestionGroup questionGroup;
            questionGroup = new QuestionGroup();
            
            // Database Connection String is taken here:
            Database     DB;
            DbCommand    DBC;
            DataSet      DS;
            DS = new DataSet();

            DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_QUESTION_GROUP_LOAD_BY_SURVEY_TYPE);
            DB.AddInParameter(DBC, "@pintSurveyTypeID", DbType.Int32, Convert.ToInt32(this.SurveyType));

            DS = DB.ExecuteDataSet(DBC);

            if(DS.Tables[0].Rows.Count > 0) {
                sl = new SortedList();                
                foreach(DataRow dr in DS.Tables[0].Rows) 
                {
                    questionGroup = new QuestionGroup(Convert.ToInt32(dr["SurveyQuestionGroupID"].ToString()));                                            
                    // The key is the three-digit display order, a dash and the group ID, for
                    // example "005-12". Because SortedList compares string keys, padding keeps
                    // order 5 ahead of order 10; the group ID keeps two groups with the same order
                    // from clashing.
                    sl.Add(CommonFactory.ThreeDigit(questionGroup.DisplayOrder.ToString()) + "-" + questionGroup.QuestionGroupID,questionGroup);
                }
            }
         
            if( null != DS ) {
                DS = null;
            }

            if( null != questionGroup ) {
                questionGroup = null;
            }

            // An empty result is returned as null, not as an empty list, so callers have to check
            // for null before iterating.
            if(sl.Count == 0) {
                return null;
            }
            else {
                return sl;
            }
        }

        private SortedList LoadDepartmentsByID() {
            SortedList sl = new SortedList();
            
            // Database Connection String is taken here:
            Database     DB;
            DbCommand    DBC;
            DataSet      DS;
            DS = new DataSet();

            DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_SURVEY_DEPARTMENT_LOAD_BY_SURVEY_ID);
            DB.AddInParameter(DBC, "@pintSurveyID", DbType.Int32, SurveyID);

            DS = DB.ExecuteDataSet(DBC);
            
            if(DS.Tables[0].Rows.Count > 0) { 
                sl = new SortedList();                
                foreach(DataRow dr in DS.Tables[0].Rows) {
                    // The key is the department ID and the value is the survey instance ID.
                    // SaveDepartments uses only the keys.
                    sl.Add(Convert.ToInt32(dr["DepartmentID"].ToString()), Convert.ToInt32(dr["SurveyInstanceID"].ToString()));
                }
            }

            if( null != DS ) {
                DS = null;
            }

            // As with question groups, no departments gives null rather than an empty list.
            if(sl.Count == 0) {
                return null;
            }
            else {
                return sl;
            }
        }

        /// <summary>
        /// This method inserts survey info to the DataBase
        /// </summary>
        private int SaveSurveyInfo() {
            
            //Initiate the variable created by procedure   
            int surveyID = 0;

            // Database Connection String is taken here:
            Database DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            
            DbCommand DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_SURVEY_INSERT);
                            
            DB.AddInParameter(DBC, "@pintInstitutionID", DbType.Int32, InstitutionID);
            DB.AddInParameter(DBC, "@pdteApplicationDate", DbType.DateTime,SurveyDate);
            DB.AddInParameter(DBC, "@pintGender", DbType.Int32, Convert.ToInt32(Gender));
            DB.AddInParameter(DBC, "@pintAge", DbType.Int32, Age);
            DB.AddInParameter(DBC, "@pstrOccupation", DbType.String, Occupation);
            DB.AddInParameter(DBC, "@pintEducationLevel", DbType.Int32, Convert.ToInt32(EducationLevel));
            DB.AddInParameter(DBC, "@pintSocialSecurity", DbType.Int32, Convert.ToInt32(SocialSecurity));
            DB.AddInParameter(DBC, "@pintIncomingWay", DbType.Int32, Convert.ToInt32(IncomingWay));
            DB.AddInParameter(DBC, "@pintTotalPoint", DbType.Int32, TotalPoint);
            DB.AddInParameter(DBC, "@pintSurveyType", DbType.Int32, Convert.ToInt32(SurveyType));
            DB.AddInParameter(DBC, "@pintRecorderID", DbType.Int32, RecorderID);
            DB.AddInParameter(DBC, "@pdteRecordedDate", DbType.DateTime,RecordedDate);     
                   
            // The insert procedure returns the new survey ID as a scalar. Save reads zero or less
            // as failure.
            surveyID = Convert.ToInt32(DB.ExecuteScalar(DBC));
            
            return surveyID;
        }

        /// <summary>
        /// This method inserts survey Departments to the DataBase
        /// </summary>
        private bool SaveDepartments() {
            // Database Connection String is taken here:
            Database DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand DBC;
                        
            if ( null != Departments ) {
                foreach(DictionaryEntry deptDE in Departments) {                    
                    DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_SURVEY_DEPARTMENT_INSERT);                    
                    DB.AddInParameter(DBC, "@pintSurveyID", DbType.Int32, SurveyID);
                    DB.AddInParameter(DBC, "@pintDepartmentID", DbType.Int32, Convert.ToInt32(deptDE.Key.ToString()));

                    // As with the answers, only a negative count stops the loop.
                    if(DB.ExecuteNonQuery(DBC) < 0) {
                        return false;
                    }
                 }
                // An empty but non-null list returns true with nothing inserted. A null list
                // returns false, which makes both Save and Update fail for a survey with no
                // departments.
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method inserts survey QuestionAnswers to the DataBase
        /// </summary>
        private bool SaveSurveyAnswers() {
            // Database Connection String is taken here:
            Database DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand DBC;
            QuestionChoice selectedChoice;

            // When there is no answer list, nothing is inserted and the method still reports
            // success, so Save can succeed with no answers stored.
            if ( null != QuestionAnswers ) {                
                foreach(DictionaryEntry questionAnswerDE in QuestionAnswers) {                    
                    selectedChoice = (QuestionChoice)questionAnswerDE.Value;
                    // An unanswered question has no choice in the list, keyed by its question ID;
                    // it is recorded like a choice ID of zero.
                    if (null == selectedChoice)
                    {
                        selectedChoice = new QuestionChoice();
                        selectedChoice.QuestionID = Convert.ToInt32(questionAnswerDE.Key);
                    }
                    
                    DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_INSTANCE_QUESTION_ANSWER_INSERT);                    
                    DB.AddInParameter(DBC, "@pintSurveyID", DbType.Int32, SurveyID);

                    // A choice ID of zero means no choice was picked, so the parameter is sent as
                    // null rather than as 0. The question row is still inserted, which keeps the
                    // other-text answer for that question.
                    if (selectedChoice.QuestionChoiceID == 0)
                    {
                        DB.AddInParameter(DBC, "@pintQuestionChoiceID", DbType.Int32, null);
                    }
                    else
                    {
                        DB.AddInParameter(DBC, "@pintQuestionChoiceID", DbType.Int32, selectedChoice.QuestionChoiceID);
                    }

                    DB.AddInParameter(DBC, "@pintQuestionID", DbType.Int32, selectedChoice.QuestionID);
                    DB.AddInParameter(DBC, "@pstrQuestionChoiceOtherText", DbType.String, selectedChoice.QuestionChoiceOtherText);

                    // Only a negative row count is treated as failure. Zero rows, which a
                    // procedure can return when row counting is switched off, counts as success.
                    if(DB.ExecuteNonQuery(DBC) < 0) {
                        return false;
                    }
                 }
            }

            return true;
        }

        /// <summary>
        /// This method updates survey info to the DataBase.
        /// </summary>
        private bool UpdateSurveyInfo() 
        {
            //Update Survey Info Record
            Database     DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand    DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_SURVEY_UPDATE);
            
            DB.AddInParameter(DBC, "@pintSurveyID", DbType.Int32, SurveyID);            
            DB.AddInParameter(DBC, "@pintInstitutionID", DbType.Int32, InstitutionID);
            DB.AddInParameter(DBC, "@pdteApplicationDate", DbType.DateTime, SurveyDate);
            DB.AddInParameter(DBC, "@pintGender", DbType.Int32, Convert.ToInt32(Gender));
            DB.AddInParameter(DBC, "@pintAge", DbType.Int32, Age);
            DB.AddInParameter(DBC, "@pstrOccupation", DbType.String,Occupation);
            DB.AddInParameter(DBC, "@pintEducationLevel", DbType.Int32, Convert.ToInt32(EducationLevel));
            DB.AddInParameter(DBC, "@pintSocialSecurity", DbType.Int32, Convert.ToInt32(SocialSecurity));
            DB.AddInParameter(DBC, "@pintIncomingWay", DbType.Int32, Convert.ToInt32(IncomingWay));
            DB.AddInParameter(DBC, "@pintTotalPoint", DbType.Int32, TotalPoint);
            DB.AddInParameter(DBC, "@pintSurveyType", DbType.Int32, Convert.ToInt32(SurveyType));
            DB.AddInParameter(DBC, "@pintRecorderID", DbType.Int32, RecorderID);
            DB.AddInParameter(DBC, "@pdteRecordedDate", DbType.DateTime, RecordedDate);       
            
            // Success depends on the procedure reporting at least one affected row.
            if(DB.ExecuteNonQuery(DBC) > 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates departments according to user selections
        /// </summary>
        /// <returns></returns>
        private bool UpdateDepartments() {
            // Departments are replaced by deleting them all and inserting the current list again.
            if(this.DeleteAllSurveyDepartments()) {
                return this.SaveDepartments();
            }
            return false;
        }

        /// <summary>
        /// This method updates survey answers to the DataBase.
        /// </summary>
        private bool UpdateSurveyAnswers() 
        {
            // Database Connection String is taken here:
            Database DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand DBC;
            QuestionChoice selectedChoice;

            // Update takes answers from each question's SelectedChoice in QuestionGroups, while
            // Save uses QuestionAnswers. Changes made only to QuestionAnswers are therefore not
            // seen by Update.
            if ( null != QuestionGroups ) 
            {                
                foreach(DictionaryEntry questionGroupDE in QuestionGroups) 
                {                    
                    //Create and initiate Question Groups & the Answer List for each Question   
                    if (null != ((QuestionGroup)questionGroupDE.Value).Questions)
                    {
                        foreach (DictionaryEntry questionDE in ((QuestionGroup)questionGroupDE.Value).Questions)
                        {

                            // Every question needs a non-null SelectedChoice here; a null one
                            // throws on the next lines. Unlike the insert, a choice ID of zero is
                            // passed as 0, not null.
                            selectedChoice = ((Question)questionDE.Value).SelectedChoice;

                            DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_INSTANCE_QUESTION_ANSWER_UPDATE);
                            DB.AddInParameter(DBC, "@pintSurveyID", DbType.Int32, SurveyID);
                            DB.AddInParameter(DBC, "@pintQuestionID", DbType.Int32, ((Question)questionDE.Value).QuestionID);
                            DB.AddInParameter(DBC, "@pintQuestionChoiceID", DbType.Int32, selectedChoice.QuestionChoiceID);
                            DB.AddInParameter(DBC, "@pstrQuestionChoiceOtherText", DbType.String, selectedChoice.QuestionChoiceOtherText);

                            if (DB.ExecuteNonQuery(DBC) < 0)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// This methoud deletes all survey department according to the SurveyID value
        /// </summary>
        private bool DeleteAllSurveyDepartments() 
        {
            Database DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DbCommand DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_SURVEY_DEPARTMENT_DELETE_BY_SURVEY_ID);
            DB.AddInParameter(DBC, "@pintSurveyID", DbType.Int32, SurveyID);
            
            // A survey with no department rows yet has nothing to delete, which is no failure.
            if(DB.ExecuteNonQuery(DBC) >= 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generates a SortedList with SELECTED question choices
        /// </summary>
        private void FillQuestionAnswersList()
        {
            // An answer list that already has entries is kept as it is, so calling this again
            // never overwrites choices the caller has set. An empty list is rebuilt from the
            // question groups.
            if (QuestionAnswers != null && QuestionAnswers.Count > 0)
                return;

            QuestionAnswers = new SortedList();
            if (null != QuestionGroups)
            {
                foreach (DictionaryEntry questionGroupDE in QuestionGroups)
                {
                    //Create and initiate Question Groups & the Answer List for each Question
                    foreach (DictionaryEntry questionDE in ((QuestionGroup)questionGroupDE.Value).Questions)
                    {                        
                        QuestionChoice selectedChoice = ((Question)questionDE.Value).SelectedChoice;
                        if (selectedChoice == null)
                        {                                                        
                            // Each question gets a key even when nothing is selected, so the list
                            // always holds one entry per question. A question ID that appears in
                            // two groups throws on Add, because SortedList keys must be unique.
                            QuestionAnswers.Add(
                                ((Question)questionDE.Value).QuestionID,
                                null);
                        }
                        else
                        {
                            QuestionAnswers.Add(
                                ((Question)questionDE.Value).QuestionID,
                                selectedChoice);
                        }
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sums the Point of every non-null choice in QuestionAnswers; a question with no selected
        /// choice adds nothing. Two answered questions worth 3 and 5 plus one unanswered give 8.
        /// The result is returned and not stored in TotalPoint, so it has to be assigned before
        /// Save or Update for the saved total to match. QuestionAnswers must already be filled,
        /// which both non-default constructors do; after the parameterless constructor it is null
        /// and the loop throws.
        /// </summary>
        public int CalculateSurveyTotalPoint() {
            int totalForm = 0;

            foreach( DictionaryEntry selection in QuestionAnswers ) {
                if( null != selection.Value ) {
                    totalForm += ((QuestionChoice) selection.Value).Point;
                }
            }

            return totalForm;
        }

        public static DataTable LoadSurveyListByInstitutionID(int InstitutionID) {
            // Database Connection String is taken here:
            Database     DB;
            DbCommand    DBC;
            DataSet      DS;
            DS = new DataSet();

            DB = DatabaseFactory.CreateDatabase(Constants.CONNECTION_STRING_NAME);
            DBC = DB.GetStoredProcCommand(Constants.SP_SURVEY_SURVEY_LOAD_BY_INSTITUTION_ID);
            DB.AddInParameter(DBC, "@pintInstitutionID", DbType.Int32, InstitutionID);

            DS = DB.ExecuteDataSet(DBC);
            // Returns the first result table as produced by the procedure, which can be empty.
            return DS.Tables[0];
        }

        #endregion
    }
}
