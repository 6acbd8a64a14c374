/*
 * Card grades; the number comes from the select-card table and appears in large image file names.
 */
namespace com.quaretra.project.client.model.based.card
{
    public enum CardGrade
    {
        NORMAL = 0,
        RARE = 1,
        EPIC = 2,
        LEGEND = 3
    }
}
