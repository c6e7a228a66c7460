/*
 * Dated customs record with only the inherited code, name and date fields.
 */
namespace ru.meldenix.customs.handbook.Models;

public class CustomsSimplifiedModel: CommonQualifierDatedModel
{
}
