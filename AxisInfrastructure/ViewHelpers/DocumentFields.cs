/*
 * Supplies constant length limits for document form fields, plus a Number-only checker flag for
 * the document number, which is capped at 10 characters.
 */
using AvaloniaControls11.Enums;

namespace AxisInfrastructure.ViewHelpers;

public class DocumentFields
{
    // Properties: Public

    public int DocumentNumberMaxLength =>
        10;

    public EInputDataCheckers AllowedDocumentNumberCharacters =>
        EInputDataCheckers.Number;

    public int RecipientNameMaxLength =>
        255;

    public int DrafterNameMaxLength =>
        255;

    public int DealPlaceMaxLength =>
        255;

    public int DocumentDescriptionMaxLength =>
        255;

    public int DocumentNoteMaxLength =>
        255;
}
