public partial class cScrDressSelect : cScrDollMenuBase {
}
