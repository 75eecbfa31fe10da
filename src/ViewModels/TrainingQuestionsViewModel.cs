/*
 * Holds four integer answers to a training questionnaire: experience, length, weight and age.
 */
namespace StartToBike.ViewModels
{
    public class TrainingQuestionsViewModel
    {
        public int Experience { get; set; }
        public int Length { get; set; }
        public int Weight { get; set; }
        public int Age { get; set; }
    }
}
