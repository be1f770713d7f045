using UnityEngine;

/// <summary>
/// A talk answer: the line said, which may be empty, and the question it answers.
/// </summary>
public class Response {

    public string reponseText;
    public QUESTION_TYPES theQuestionType;

}
