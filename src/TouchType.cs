// How a tutorial step is answered: a board touch or the next button.
public enum TouchType
{
    TOUCH,
    BUTTON
}
