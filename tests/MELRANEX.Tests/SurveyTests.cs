/*
 * Checks the survey business layer against the database, first for QuestionChoice, Question and
 * QuestionGroup on their own, then for whole Survey records built on a fixed form. SurveyForm
 * inserts that form by raw SQL once for the SurveyTests class and deletes its groups on Dispose.
 * Its rows are inserted out of display order, so the tests can prove that loading sorts by display
 * order rather than by ID. Record fills in and saves one survey whose answers add up to 5 points.
 * Selected reaches a stored answer by position through the group and question lists.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using MELRANEX.Survey.BusinessLayer;
using Xunit;

namespace Tests
{
    public class SurveyFormTests
    {
        [Fact]
        public void ChoiceIsSavedAfterItsSiblingsLoadedUpdatedAndDeleted()
        {
            // Group ID 0 places the question outside any stored group; only its choices are tested
            // here.
            int questionID = SurveyForm.Question(0, QuestionType.RadioButton, 1);
            string text = Db.Unique("choice");
            Assert.True(new QuestionChoice { QuestionChoiceText = "first", QuestionID = questionID, Point = 1 }.Save());
            // No DisplayOrder is set, and the check below shows that Save gives this second choice
            // 2, one after its sibling.
            Assert.True(new QuestionChoice { QuestionChoiceText = text, QuestionID = questionID, Point = 4 }.Save());
            int id = Db.Int("SELECT SurveyQuestionChoiceID FROM SurveyQuestionChoice WHERE SurveyQuestionChoiceText = @p0", text);

            QuestionChoice loaded = new QuestionChoice(id);
            Assert.Equal(questionID, loaded.QuestionID);
            Assert.Equal(4, loaded.Point);
            Assert.Equal(2, loaded.DisplayOrder);

            loaded.Point = 9;
            loaded.DisplayOrder = 5;
            Assert.True(loaded.Update());
            QuestionChoice updated = new QuestionChoice().LoadByID(id);
            Assert.Equal(9, updated.Point);
            Assert.Equal(5, updated.DisplayOrder);

            Assert.True(updated.Delete());
            // Loading a deleted ID leaves QuestionChoiceID at 0 instead of throwing, and a second
            // Delete finds no row and returns false.
            Assert.Equal(0, new QuestionChoice(id).QuestionChoiceID);
            Assert.False(updated.Delete());
        }

        [Fact]
        public void QuestionIsSavedWithChoicesInDisplayOrderUpdatedAndDeleted()
        {
            // The SortedList keys "a" and "b" only fix the order in which the choices are saved;
            // on reload they come back in display order, yes before no.
            Question question = new Question { QuestionText = Db.Unique("question"), QuestionNumber = 3, QuestionType = QuestionType.RadioButtonWOther, Choices = new SortedList() };
            question.Choices.Add("a", new QuestionChoice { QuestionChoiceText = "yes", Point = 5 });
            question.Choices.Add("b", new QuestionChoice { QuestionChoiceText = "no", Point = 0 });
            Assert.True(question.Save());

            Question loaded = new Question(question.QuestionID);
            Assert.Equal(QuestionType.RadioButtonWOther, loaded.QuestionType);
            Assert.Equal(3, loaded.QuestionNumber);
            Assert.Equal(new[] { "yes", "no" }, loaded.Choices.Values.Cast<QuestionChoice>().Select(c => c.QuestionChoiceText));

            QuestionChoice no = (QuestionChoice)loaded.Choices.GetByIndex(1);
            // Moving "no" to display order 0, ahead of yes, makes Update store the new order,
            // which is why the reload lists no first.
            no.DisplayOrder = 0;
            loaded.QuestionText = "changed";
            Assert.True(loaded.Update());
            Question updated = new Question().LoadByID(question.QuestionID);
            Assert.Equal("changed", updated.QuestionText);
            Assert.Equal(new[] { "no", "yes" }, updated.Choices.Values.Cast<QuestionChoice>().Select(c => c.QuestionChoiceText));

            Assert.True(updated.Delete());
            Assert.Equal(0, new Question(question.QuestionID).QuestionID);
            // Deleting a question also removes its choice rows.
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM SurveyQuestionChoice WHERE SurveyQuestionID = @p0", question.QuestionID));
        }

        [Fact]
        public void QuestionGroupIsSavedWithQuestionsUpdatedAndDeleted()
        {
            Question question = new Question { QuestionText = "q", QuestionType = QuestionType.RadioButton, Choices = new SortedList() };
            question.Choices.Add(1, new QuestionChoice { QuestionChoiceText = "ok", Point = 2 });
            // The question and its choice are never saved on their own. Group Save stores them and
            // fills in their IDs, which the asserts below compare.
            QuestionGroup group = new QuestionGroup { QuestionGroupName = Db.Unique("group"), Description = "about", SurveyType = SurveyType.Yatakli, DisplayOrder = 4, Questions = new SortedList { { 1, question } } };
            Assert.True(group.Save());

            QuestionGroup loaded = new QuestionGroup(group.QuestionGroupID);
            Assert.Equal(group.QuestionGroupName, loaded.QuestionGroupName);
            Assert.Equal("about", loaded.Description);
            Assert.Equal(4, loaded.DisplayOrder);
            Question stored = (Question)loaded.Questions.GetByIndex(0);
            Assert.Equal(question.QuestionID, stored.QuestionID);
            Assert.Equal(group.QuestionGroupID, stored.QuestionGroupID);

            loaded.Description = "changed";
            loaded.SurveyType = SurveyType.Poliklinik;
            Assert.True(loaded.Update());
            QuestionGroup updated = new QuestionGroup().LoadByID(group.QuestionGroupID);
            Assert.Equal("changed", updated.Description);
            Assert.Equal(SurveyType.Poliklinik, updated.SurveyType);

            Assert.True(updated.Delete());
            Assert.Equal(0, new QuestionGroup(group.QuestionGroupID).QuestionGroupID);
            // Deleting the group removes its questions and, through them, their choices.
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM SurveyQuestion WHERE SurveyQuestionGroupID = @p0", group.QuestionGroupID));
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM SurveyQuestionChoice WHERE SurveyQuestionID = @p0", question.QuestionID));

            // A group inserted by SQL with no questions shows that Update and Delete still work
            // with an empty question list. The Update result is not asserted, only the stored
            // description.
            QuestionGroup empty = new QuestionGroup(Db.Insert("INSERT INTO SurveyQuestionGroup (SurveyQuestionGroupName, SurveyType) VALUES (@p0, @p1)", Db.Unique("group"), (int)SurveyType.Yatakli));
            empty.Description = "no questions";
            empty.Update();
            Assert.Equal("no questions", new QuestionGroup(empty.QuestionGroupID).Description);
            Assert.True(empty.Delete());
        }
    }

    /// <summary>
    /// A Poliklinik form stored by SQL: group 1 holds two radio questions, group 2 a text question,
    /// each inserted out of display order.
    /// </summary>
    public class SurveyForm : IDisposable
    {
        /// <summary>
        /// IDs of the inserted rows. Late and Early are the two radio questions, each with a Low
        /// and a High choice.
        /// </summary>
        public int SecondGroup, FirstGroup, Text, Late, Early, LateLow, LateHigh, EarlyLow, EarlyHigh;

        public SurveyForm()
        {
            // Group 2, and later question order 2, are inserted before their order-1 siblings, so
            // ascending IDs and display order disagree.
            SecondGroup = Group(2);
            FirstGroup = Group(1);
            Text = Question(SecondGroup, QuestionType.TextBox, 1);
            Late = Question(FirstGroup, QuestionType.RadioButton, 2);
            Early = Question(FirstGroup, QuestionType.RadioButton, 1);
            // Points are 1 and 3 for Late and 2 and 5 for Early, so Record's answers LateHigh and
            // EarlyLow total 3 + 2 = 5.
            LateLow = Choice(Late, 1, 1);
            LateHigh = Choice(Late, 3, 2);
            EarlyLow = Choice(Early, 2, 1);
            EarlyHigh = Choice(Early, 5, 2);
        }

        static int Group(int order)
        {
            return Db.Insert("INSERT INTO SurveyQuestionGroup (SurveyQuestionGroupName, SurveyType, DisplayOrderNumber) VALUES (@p0, @p1, @p2)", Db.Unique("group"), (int)SurveyType.Poliklinik, order);
        }

        public static int Question(int groupID, QuestionType type, int order)
        {
            return Db.Insert("INSERT INTO SurveyQuestion (SurveyQuestionText, SurveyQuestionFieldTypeID, SurveyQuestionGroupID, DisplayOrderNumber) VALUES (@p0, @p1, @p2, @p3)", Db.Unique("question"), (int)type, groupID, order);
        }

        static int Choice(int questionID, int point, int order)
        {
            return Db.Insert("INSERT INTO SurveyQuestionChoice (SurveyQuestionChoiceText, SurveyQuestionID, Point, DisplayOrderNumber) VALUES (@p0, @p1, @p2, @p3)", Db.Unique("choice"), questionID, point, order);
        }

        public void Dispose()
        {
            // Deletes only the two group rows by ID; this statement does not name the questions or
            // choices.
            Db.Scalar("DELETE FROM SurveyQuestionGroup WHERE SurveyQuestionGroupID IN (@p0, @p1)", FirstGroup, SecondGroup);
        }
    }

    public class SurveyTests : IClassFixture<SurveyForm>
    {
        /// <summary>
        /// xUnit creates a class fixture once and hands the same instance to every test in the
        /// class, so all tests share these rows.
        /// </summary>
        readonly SurveyForm form;

        public SurveyTests(SurveyForm form)
        {
            this.form = form;
        }

        /// <summary>
        /// Answers Late with LateHigh (3) and Early with EarlyLow (2), so TotalPoint is 5. The text
        /// answer is a choice with no ID that carries only its other text, and it is left out when
        /// answered is false. Departments default to keys 11 and 12. RecordedDate is one day after
        /// the survey date, so the two can be told apart on load.
        /// </summary>
        int Record(int institutionID, DateTime date, bool answered = true, SortedList departments = null)
        {
            Survey survey = new Survey(SurveyType.Poliklinik);
            survey.QuestionAnswers[form.Late] = new QuestionChoice(form.LateHigh);
            survey.QuestionAnswers[form.Early] = new QuestionChoice(form.EarlyLow);
            if (answered)
                survey.QuestionAnswers[form.Text] = new QuestionChoice { QuestionID = form.Text, QuestionChoiceOtherText = "kind staff" };
            survey.Departments = departments ?? new SortedList { { 11, 0 }, { 12, 0 } };
            survey.InstitutionID = institutionID;
            survey.SurveyDate = date;
            survey.Gender = Gender.Erkek;
            survey.Age = 40;
            survey.Occupation = "teacher";
            survey.EducationLevel = EducationLevel.Universite;
            survey.SocialSecurity = SocialSecurity.SSK;
            survey.IncomingWay = IncomingWay.Sevk;
            survey.RecorderID = 3;
            survey.RecordedDate = date.AddDays(1);
            survey.TotalPoint = survey.CalculateSurveyTotalPoint();
            Assert.True(survey.Save());
            return survey.SurveyID;
        }

        /// <summary>
        /// Positions follow display order: 0,0 is Early, 0,1 is Late and 1,0 is Text.
        /// </summary>
        static QuestionChoice Selected(Survey survey, int groupIndex, int questionIndex)
        {
            return ((Question)((QuestionGroup)survey.QuestionGroups.GetByIndex(groupIndex)).Questions.GetByIndex(questionIndex)).SelectedChoice;
        }

        [Fact]
        public void NewFormListsGroupsAndQuestionsInDisplayOrderWithEmptyAnswers()
        {
            Survey survey = new Survey(SurveyType.Poliklinik);

            QuestionGroup[] groups = survey.QuestionGroups.Values.Cast<QuestionGroup>().ToArray();
            // The form is read for every Poliklinik group, so this exact match holds only while
            // the database has no Poliklinik groups besides the fixture's.
            Assert.Equal(new[] { form.FirstGroup, form.SecondGroup }, groups.Select(g => g.QuestionGroupID));
            Assert.Equal(new[] { form.Early, form.Late }, groups[0].Questions.Values.Cast<Question>().Select(q => q.QuestionID));
            Assert.Equal(new[] { form.EarlyLow, form.EarlyHigh }, ((Question)groups[0].Questions.GetByIndex(0)).Choices.Values.Cast<QuestionChoice>().Select(c => c.QuestionChoiceID));
            // QuestionAnswers is keyed by question ID in ascending order and covers each question
            // of the form, with a null answer until one is set.
            Assert.Equal(new[] { form.Text, form.Late, form.Early }.OrderBy(i => i), survey.QuestionAnswers.Keys.Cast<int>());
            Assert.All(survey.QuestionAnswers.Values.Cast<object>(), Assert.Null);
        }

        [Fact]
        public void UnansweredQuestionsAddNothingToTheTotal()
        {
            Survey survey = new Survey(SurveyType.Poliklinik);
            survey.QuestionAnswers[form.Early] = new QuestionChoice(form.EarlyHigh);
            // Only Early is answered, with EarlyHigh worth 5; the null answers for Late and Text
            // add nothing.
            Assert.Equal(5, survey.CalculateSurveyTotalPoint());
        }

        [Fact]
        public void RecordedSurveyLoadsBackWithItsAnswers()
        {
            DateTime date = new DateTime(2026, 4, 5, 10, 0, 0);
            // The institution ID is 9000 plus the current survey count.
            int id = Record(Db.Int("SELECT 9000 + COUNT(*) FROM SurveyInstance"), date);

            Survey loaded = new Survey(id);
            Assert.Equal(id, loaded.SurveyID);
            Assert.Equal(date, loaded.SurveyDate);
            Assert.Equal(Gender.Erkek, loaded.Gender);
            Assert.Equal(EducationLevel.Universite, loaded.EducationLevel);
            Assert.Equal(SocialSecurity.SSK, loaded.SocialSecurity);
            Assert.Equal(IncomingWay.Sevk, loaded.IncomingWay);
            Assert.Equal("teacher", loaded.Occupation);
            Assert.Equal(5, loaded.TotalPoint);
            Assert.Equal(date.AddDays(1), loaded.RecordedDate);
            Assert.Equal(new[] { 11, 12 }, loaded.Departments.Keys.Cast<int>());
            Assert.Equal(form.EarlyLow, Selected(loaded, 0, 0).QuestionChoiceID);
            Assert.Equal(form.LateHigh, Selected(loaded, 0, 1).QuestionChoiceID);
            // The text answer comes back as a choice with ID 0 that holds only its other text.
            Assert.Equal(0, Selected(loaded, 1, 0).QuestionChoiceID);
            Assert.Equal("kind staff", Selected(loaded, 1, 0).QuestionChoiceOtherText);
            Assert.Equal(form.LateHigh, ((QuestionChoice)loaded.QuestionAnswers[form.Late]).QuestionChoiceID);
        }

        [Fact]
        public void UnansweredQuestionIsRecordedWithoutAChoiceAndAnsweredByUpdate()
        {
            int id = Record(1, new DateTime(2026, 4, 7), false);
            // Three answer rows are stored, one for each question of the form, even though the
            // text question was left unanswered.
            Assert.Equal(3, Db.Int("SELECT COUNT(*) FROM SurveyInstanceQuestionAnswer WHERE SurveyInstanceID = @p0", id));

            Survey survey = new Survey(id);
            Assert.Equal(0, Selected(survey, 1, 0).QuestionChoiceID);
            Selected(survey, 1, 0).QuestionChoiceOtherText = "late";
            Assert.True(survey.Update());
            Assert.Equal("late", Selected(new Survey(id), 1, 0).QuestionChoiceOtherText);
        }

        [Fact]
        public void FailedUpdateChangesNothingAndUpdateStoresAgeChoiceAndText()
        {
            int id = Record(1, new DateTime(2026, 4, 6));
            Survey survey = new Survey(id);
            survey.Age = 41;
            // Null departments make Update fail, and the reload shows that the age change was not
            // stored either.
            survey.Departments = null;
            Assert.False(survey.Update());
            Survey kept = new Survey(id);
            Assert.Equal(40, kept.Age);
            Assert.Equal(new[] { 11, 12 }, kept.Departments.Keys.Cast<int>());

            ((Question)((QuestionGroup)survey.QuestionGroups.GetByIndex(0)).Questions.GetByIndex(1)).SelectedChoice = new QuestionChoice(form.LateLow);
            Selected(survey, 1, 0).QuestionChoiceOtherText = "slow desk";
            survey.Departments = new SortedList { { 13, 0 } };
            // The Late answer was changed through the group tree rather than QuestionAnswers, and
            // the reload shows Update stores it from there. Departments are replaced rather than
            // added to, leaving only 13.
            Assert.True(survey.Update());

            Survey updated = new Survey().LoadByID(id);
            Assert.Equal(41, updated.Age);
            Assert.Equal(form.LateLow, Selected(updated, 0, 1).QuestionChoiceID);
            Assert.Equal(form.EarlyLow, Selected(updated, 0, 0).QuestionChoiceID);
            Assert.Equal("slow desk", Selected(updated, 1, 0).QuestionChoiceOtherText);
            Assert.Equal(new[] { 13 }, updated.Departments.Keys.Cast<int>());
        }

        [Fact]
        public void SurveysAreListedByInstitutionNewestFirstAndDeleted()
        {
            // A fresh institution ID from the row count keeps surveys from other tests out of this
            // list.
            int institution = Db.Int("SELECT 20000 + COUNT(*) FROM SurveyInstance");
            int older = Record(institution, new DateTime(2026, 1, 1));
            int newer = Record(institution, new DateTime(2026, 2, 1));

            DataTable list = Survey.LoadSurveyListByInstitutionID(institution);
            // Rows come newest survey date first, so the February survey precedes the January one.
            Assert.Equal(new[] { newer, older }, list.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["SurveyInstanceID"])));
            Assert.Equal(5, Convert.ToInt32(list.Rows[0]["TotalPoint"]));

            Survey survey = new Survey(older);
            Assert.True(survey.Delete());
            Assert.Equal(0, new Survey(older).SurveyID);
            // Deleting a survey also removes its answer and department rows.
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM SurveyInstanceQuestionAnswer WHERE SurveyInstanceID = @p0", older));
            Assert.Equal(0, Db.Int("SELECT COUNT(*) FROM SurveyInstanceDepartment WHERE SurveyInstanceID = @p0", older));
            Assert.Single(Survey.LoadSurveyListByInstitutionID(institution).Rows);
        }

        [Fact]
        public void SaveWithoutDepartmentsFailsAndLeavesNoSurvey()
        {
            int count = Db.Int("SELECT COUNT(*) FROM SurveyInstance");
            Survey survey = new Survey(SurveyType.Poliklinik) { SurveyDate = DateTime.Today, RecordedDate = DateTime.Today };
            // With no departments given, Save returns false and leaves no survey row behind.
            Assert.False(survey.Save());
            Assert.Equal(count, Db.Int("SELECT COUNT(*) FROM SurveyInstance"));
        }

        [Fact]
        public void SurveyWithoutDepartmentsIsUpdatedWithOne()
        {
            // An empty department list, unlike null, saves successfully; Update then stores the
            // single department.
            int id = Record(1, new DateTime(2026, 4, 8), true, new SortedList());
            Survey survey = new Survey(id);
            survey.Departments = new SortedList { { 14, 0 } };
            Assert.True(survey.Update());
            Assert.Equal(new[] { 14 }, new Survey(id).Departments.Keys.Cast<int>());
        }
    }
}
