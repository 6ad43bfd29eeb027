using System;

namespace Evritro.Printing.Ipp
{
    /// <summary>
    /// IPP Finishing Operations  (https://www.iana.org/assignments/ipp-registrations/ipp-registrations.xhtml#ipp-finishings)
    /// </summary>
    public enum IppFinishings
    {
		/// <summary>
		/// Perform no finishing.
		/// </summary>
		[Name("none")]
		None = 0x0003,

		/// <summary>
		/// Perform automatic stapling in a location determined by the Printer.
		/// </summary>
		[Name("staple")]
        [PpdKeyword("SingleAuto")]
        Staple = 0x0004,

		/// <summary>
		/// Punch automatically in a location determined by the Printer.
		/// </summary>
		[Name("punch")]
        [PpdKeyword("SingleAuto")]
        Punch = 0x0005,

		/// <summary>
		/// Add a cover based on the Printer's default.
		/// </summary>
		[Name("cover")]
        Cover = 0x0006,

		/// <summary>
		/// Add a binding of a type, style, and edge determined by the Printer.
		/// </summary>
		[Name("bind")]
        [PpdKeyword("BindAuto")]
        Bind = 0x0007,

		/// <summary>
		/// Binding is by stapling along the medium's middle fold line.
		/// </summary>
		[Name("saddle-stitch")]
        [PpdKeyword("SaddleStitch")]
        SaddleStitch = 0x0008,

		/// <summary>
		/// Binding is by stapling along the medium's edge, parallel with the side
		/// edge of the medium.
		/// </summary>
		[Name("edge-stitch")]
        [PpdKeyword("EdgeStitchAuto")]
        EdgeStitch = 0x0009,

		/// <summary>
		/// The medium is folded according to a fold type, e.g. letter-fold or
		/// accordion-fold, but the device decides on the type of fold.
		/// </summary>
		[Name("fold")]
        [PpdKeyword("Auto")]
        Fold = 0x000A,

		/// <summary>
		/// The medium will have the edges trimmed by a trimmer, typically at the
		/// spine.
		/// </summary>
		[Name("trim")]
        Trim = 0x000B,

		/// <summary>
		/// The set of sheets is bound into a form similar to that of a book.
		/// </summary>
		[Name("bale")]
        Bale = 0x000C,

		/// <summary>
		/// The set of sheets is bound into a form similar to that of a booklet.
		/// </summary>
		[Name("booklet-maker")]
        BookletMaker = 0x000D,

		/// <summary>
		/// Each set of sheets is separated by a jog
		/// </summary>
		[Name("jog-offset")]
        JogOffset = 0x000E,

		/// <summary>
		/// Apply a protective substance to the output.
		/// </summary>
		[Name("coat")]
        Coat = 0x000F,

		/// <summary>
		/// Apply a protective substance to the output.
		/// </summary>
		[Name("laminate")]
        Laminate = 0x0010,

		/// <summary>
		/// Insert one staple in a location up and to the left (upper left corner)
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-top-left")]
        [PpdKeyword("SinglePortrait")]
        StapleTopLeft = 0x014,

		/// <summary>
		/// Insert one staple in a location down and to the left (lower left corner)
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-bottom-left")]
        [PpdKeyword("SingleRevLandscape")]
        StapleBottomLeft = 0x015,

		/// <summary>
		/// Insert one staple in a location up and to the right (upper right corner)
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-top-right")]
        [PpdKeyword("SingleLandscape")]
        StapleTopRight = 0x016,

		/// <summary>
		/// Insert one staple in a location down and to the right (lower right
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-bottom-right")]
        [PpdKeyword("SingleRevPortrait")]
        StapleBottomRight = 0x0017,

		/// <summary>
		/// The punch type specifies the normal orientation of the sheet(s). Insert
		/// two staples on the left side parallel to the document's edge.
		/// </summary>
		[Name("edge-stitch-left")]
        [PpdKeyword("EdgeStitchPortrait")]
        EdgeStitchLeft = 0x0018,

		/// <summary>
		/// The punch type specifies the normal orientation of the sheet(s). Insert
		/// two staples on the top side parallel to the document's edge.
		/// </summary>
		[Name("edge-stitch-top")]
        [PpdKeyword("EdgeStitchLandscape")]
        EdgeStitchTop = 0x0019,

		/// <summary>
		/// The punch type specifies the normal orientation of the sheet(s). Insert
		/// two staples on the right side parallel to the document's edge.
		/// </summary>
		[Name("edge-stitch-right")]
        [PpdKeyword("EdgeStitchRevPortrait")]
        EdgeStitchRight = 0x001A,

		/// <summary>
		/// The punch type specifies the normal orientation of the sheet(s). Insert
		/// two staples on the bottom side parallel to the document's edge.
		/// </summary>
		[Name("edge-stitch-bottom")]
        [PpdKeyword("EdgeStitchRevLandscape")]
        EdgeStitchBottom = 0x001B,

		/// <summary>
		/// Insert two staples on the left edge
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-dual-left")]
        [PpdKeyword("DualPortrait")]
        StapleDualLeft = 0x001C,

		/// <summary>
		/// Insert two staples on the top edge
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-dual-top")]
        [PpdKeyword("DualLandscape")]
        StapleDualTop = 0x001D,

		/// <summary>
		/// Insert two staples on the right edge
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-dual-right")]
        [PpdKeyword("DualRevPortrait")]
        StapleDualRight = 0x001E,

		/// <summary>
		/// Insert two staples on the bottom edge
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-dual-bottom")]
        [PpdKeyword("DualRevLandscape")]
        StapleDualBottom = 0x001F,

		/// <summary>
		/// Insert three staples on the left edge
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-triple-left")]
        [PpdKeyword("TriplePortrait")]
        StapleTripleLeft = 0x20,

		/// <summary>
		/// Insert three staples on the top edge
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-triple-top")]
        [PpdKeyword("TripleLandscape")]
        StapleTripleTop = 0x21,

		/// <summary>
		/// Insert three staples on the right edge
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-triple-right")]
        [PpdKeyword("TripleRevPortrait")]
        StapleTripleRight = 0x22,

		/// <summary>
		/// Insert three staples on the bottom edge
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("staple-triple-bottom")]
        [PpdKeyword("TripleRevLandscape")]
        StapleTripleBottom = 0x23,

		/// <summary>
		/// The bind type specifies the normal orientation of the sheet(s). Bind
		/// parallel to the document's left edge.
		/// </summary>
		[Name("bind-left")]
        [PpdKeyword("BindPortrait")]
        BindLeft = 0x032,

		/// <summary>
		/// The bind type specifies the normal orientation of the sheet(s). Bind
		/// parallel to the document's top edge.
		/// </summary>
		[Name("bind-top")]
        [PpdKeyword("BindLandscape")]
        BindTop = 0x033,

		/// <summary>
		/// The bind type specifies the normal orientation of the sheet(s). Bind
		/// parallel to the document's right edge.
		/// </summary>
		[Name("bind-right")]
        [PpdKeyword("BindRevPortrait")]
        BindRight = 0x034,

		/// <summary>
		/// The bind type specifies the normal orientation of the sheet(s). Bind
		/// parallel to the document's bottom edge.
		/// </summary>
		[Name("bind-bottom")]
        [PpdKeyword("BindRevLandscape")]
        BindBottom = 0x035,

		/// <summary>
		/// Trim the output after specified pages.
		/// </summary>
		[Name("trim-after-pages")]
        TrimAfterPages = 0x03C,

		/// <summary>
		/// Trim the job after specified documents.
		/// </summary>
		[Name("trim-after-documents")]
        TrimAfterDocuments = 0x03D,

		/// <summary>
		/// Trim the job after specified copies.
		/// </summary>
		[Name("trim-after-copies")]
        TrimAfterCopies = 0x03E,

		/// <summary>
		/// Trim the output after the job.
		/// </summary>
		[Name("trim-after-job")]
        TrimAfterJob = 0x03F,

		/// <summary>
		/// Punch multiple holes in a location up and to the left
		/// (upper left corner) with respect to the normal orientation of the
		/// sheet(s).
		/// </summary>
		[Name("punch-top-left")]
        [PpdKeyword("SinglePortrait")]
        PunchTopLeft = 0x046,

		/// <summary>
		/// Punch multiple holes in a location down and to the left
		/// (lower left corner) with respect to the normal orientation of the
		/// sheet(s).
		/// </summary>
		[Name("punch-bottom-left")]
        [PpdKeyword("SingleRevLandscape")]
        PunchBottomLeft = 0x047,

		/// <summary>
		/// Punch multiple holes in a location up and to the right
		/// (upper right corner) with respect to the normal orientation of the
		/// sheet(s).
		/// </summary>
		[Name("punch-top-right")]
        [PpdKeyword("SingleLandscape")]
        PunchTopRight = 0x048,

		/// <summary>
		/// Punch multiple holes in a location down and to the right
		/// (lower right corner) with respect to the normal orientation of the
		/// sheet(s).
		/// </summary>
		[Name("punch-bottom-right")]
        [PpdKeyword("SingleRevPortrait")]
        PunchBottomRight = 0x049,

		/// <summary>
		/// Punch multiple holes in two locations down and to the left (lower left
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-dual-left")]
        [PpdKeyword("DualPortrait")]
        PunchDualLeft = 0x004A,

		/// <summary>
		/// Punch multiple holes in two locations down and to the top (upper left
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-dual-top")]
        [PpdKeyword("DualLandscape")]
        PunchDualTop = 0x004B,

		/// <summary>
		/// Punch multiple holes in two locations down and to the right (upper right
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-dual-right")]
        [PpdKeyword("DualRevPortrait")]
        PunchDualRight = 0x004C,

		/// <summary>
		/// Punch multiple holes in two locations down and to the right (lower right
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-dual-bottom")]
        [PpdKeyword("DualRevLandscape")]
        PunchDualBottom = 0x004D,

		/// <summary>
		/// Punch multiple holes in three locations down and to the left (lower left
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-triple-left")]
        [PpdKeyword("TriplePortrait")]
        PunchTripleLeft = 0x004E,

		/// <summary>
		/// Punch multiple holes in three locations down and to the top (upper left
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-triple-top")]
        [PpdKeyword("TripleLandscape")]
        PunchTripleTop = 0x004F,

		/// <summary>
		/// Punch multiple holes in three locations down and to the right (upper
		/// right corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-triple-right")]
        [PpdKeyword("TripleRevPortrait")]
        PunchTripleRight = 0x0050,

		/// <summary>
		/// Punch multiple holes in three locations down and to the right (lower
		/// right corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-triple-bottom")]
        [PpdKeyword("TripleRevLandscape")]
        PunchTripleBottom = 0x051,

		/// <summary>
		/// Punch multiple holes in four locations down and to the left (lower left
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-quad-left")]
        [PpdKeyword("QuadPortrait")]
        PunchQuadLeft = 0x052,

		/// <summary>
		/// Punch multiple holes in four locations down and to the top (upper left
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-quad-top")]
        [PpdKeyword("QuadLandscape")]
        PunchQuadTop = 0x053,

		/// <summary>
		/// Punch multiple holes in four locations down and to the right (upper
		/// right corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-quad-right")]
        [PpdKeyword("QuadRevPortrait")]
        PunchQuadRight = 0x054,

		/// <summary>
		/// Punch multiple holes in four locations down and to the right (lower
		/// right corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-quad-bottom")]
        [PpdKeyword("QuadRevLandscape")]
        PunchQuadBottom = 0x055,

		/// <summary>
		/// Punch multiple holes in locations down and to the left (lower left
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-multiple-left")]
        [PpdKeyword("MultiplePortrait")]
        PunchMultipleLeft = 0x056,

		/// <summary>
		/// Punch multiple holes in locations down and to the top (upper left corner)
		/// with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-multiple-top")]
        [PpdKeyword("MultipleLandscape")]
        PunchMultipleTop = 0x057,

		/// <summary>
		/// Punch multiple holes in locations down and to the right (upper right
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-multiple-right")]
        [PpdKeyword("MultipleRevPortrait")]
        PunchMultipleRight = 0x058,

		/// <summary>
		/// Punch multiple holes in locations down and to the right (lower right
		/// corner) with respect to the normal orientation of the sheet(s).
		/// </summary>
		[Name("punch-multiple-bottom")]
        [PpdKeyword("MultipleRevLandscape")]
        PunchMultipleBottom = 0x059,

		/// <summary>
		/// Fold the sheet in a zig-zag fashion accordion-wise.
		/// </summary>
		[Name("fold-accordion")]
        [PpdKeyword("Accordion")]
        FoldAccordion = 0x05A,

		/// <summary>
		/// Fold the sheet in half twice, toward the center, 
		/// leaving a space in the centre.
		/// </summary>
		[Name("fold-double-gate")]
        [PpdKeyword("DoubleGate")]
        FoldDoubleGate = 0x05B,

		/// <summary>
		/// Fold the sheet twice, in halves, with the edge meeting in the center
		/// of the sheet to form a door shape.
		/// </summary>
		[Name("fold-gate")]
        [PpdKeyword("Gate")]
        FoldGate = 0x05C,

		/// <summary>
		/// Folds the sheet in half.
		/// </summary>
		[Name("fold-half")]
        [PpdKeyword("Half")]
        FoldHalf = 0x05D,

		/// <summary>
		/// Fold the sheet in a zig-zag fashion accordion-wise.
		/// </summary>
		[Name("fold-half-z")]
        [PpdKeyword("HalfZ")]
        FoldHalfZ = 0x05E,

		/// <summary>
		/// Fold the sheet twice, in halves, with the left edge meeting in the center
		/// of the sheet to form a door shape.
		/// </summary>
		[Name("fold-left-gate")]
        [PpdKeyword("LeftGate")]
        FoldLeftGate = 0x05F,

		/// <summary>
		/// Fold the sheet into three sections, each 1/3 the length of the sheet.
		/// </summary>
		[Name("fold-letter")]
        [PpdKeyword("Letter")]
        FoldLetter = 0x060,

		/// <summary>
		/// Fold the sheet once in the center lengthwise so that the two open edges are
		/// against each other. This is also known as saddle fold.
		/// </summary>
		[Name("fold-parallel")]
        [PpdKeyword("Parallel")]
        FoldParallel = 0x061,

		/// <summary>
		/// Fold the sheet into four sections, each containing 1/4 of the sheet.
		/// </summary>
		[Name("fold-poster")]
        [PpdKeyword("XFold")]
        FoldPoster = 0x62,

		/// <summary>
		/// Fold the sheet twice, in halves, with the right edge meeting in the center
		/// of the sheet to form a door shape.
		/// </summary>
		[Name("fold-right-gate")]
        [PpdKeyword("RightGate")]
        FoldRightGate = 0x063,

		/// <summary>
		/// Fold the sheet in a zig-zag fashion.
		/// </summary>
		[Name("fold-z")]
        [PpdKeyword("ZFold")]
        FoldZ = 0x64,

		/// <summary>
		/// Fold the sheet three times; the first fold is in half, the last two
		/// are to outside thirds.
		/// </summary>
		[Name("fold-engineering-z")]
        [PpdKeyword("EngineeringZ")]
        FoldEngineeringZ = 0x065,

		/// <summary>
		/// Each cups-punch value is the standard punch value with bit 30 set: 0x40000000 | 0x46 =
		/// 0x40000046. The low bits always match PunchTopLeft, and the PPD keyword is the same, so
		/// stripping 0x40000000 recovers the standard member.
		/// </summary>
		[Name("cups-punch-top-left")]
        [PpdKeyword("SinglePortrait")]
        CupsPunchTopLeft = unchecked(0x40000000 | 0x0046),

		/// <summary>
		/// 0x40000000 | 0x47 = 0x40000047, so the low bits equal PunchBottomLeft. Bit 30 alone
		/// separates the two, and both carry the SingleRevLandscape PPD keyword, so a lookup by PPD
		/// keyword can match either member.
		/// </summary>
		[Name("cups-punch-bottom-left")]
        [PpdKeyword("SingleRevLandscape")]
        CupsPunchBottomLeft = unchecked(0x40000000 | 0x0047),

		/// <summary>
		/// 0x40000000 | 0x48 = 0x40000048, mirroring PunchTopRight. The value stays below
		/// int.MaxValue, so it is positive and fits the enum's int range. The shared
		/// SingleLandscape keyword means a keyword lookup can match either member.
		/// </summary>
		[Name("cups-punch-top-right")]
        [PpdKeyword("SingleLandscape")]
        CupsPunchTopRight = unchecked(0x40000000 | 0x0048),

		/// <summary>
		/// 0x40000000 | 0x49 = 0x40000049, mirroring PunchBottomRight. If these standard low values
		/// are renumbered, this member must change with them, or the two would stop lining up under
		/// the 0x40000000 offset.
		/// </summary>
		[Name("cups-punch-bottom-right")]
        [PpdKeyword("SingleRevPortrait")]
        CupsPunchBottomRight = unchecked(0x40000000 | 0x0049),

		/// <summary>
		/// 0x40000000 | 0x4A = 0x4000004A, mirroring PunchDualLeft with the DualPortrait keyword.
		/// It is not a flags enum, so OR-ing two finishings does not produce a meaningful combined
		/// value.
		/// </summary>
		[Name("cups-punch-dual-left")]
        [PpdKeyword("DualPortrait")]
        CupsPunchDualLeft = unchecked(0x40000000 | 0x004A),

		/// <summary>
		/// 0x40000000 | 0x4B = 0x4000004B, mirroring PunchDualTop. Masking with 0xFFFF gives 0x4B,
		/// the standard value, and the keyword name differs from the standard one only by its
		/// "cups-" prefix.
		/// </summary>
		[Name("cups-punch-dual-top")]
        [PpdKeyword("DualLandscape")]
        CupsPunchDualTop = unchecked(0x40000000 | 0x004B),

		/// <summary>
		/// 0x40000000 | 0x4C = 0x4000004C, mirroring PunchDualRight with the DualRevPortrait PPD
		/// keyword. It is shared with StapleDualRight as well, so that keyword alone does not say
		/// which finishing is meant.
		/// </summary>
		[Name("cups-punch-dual-right")]
        [PpdKeyword("DualRevPortrait")]
        CupsPunchDualRight = unchecked(0x40000000 | 0x004C),

		/// <summary>
		/// 0x40000000 | 0x4D = 0x4000004D, mirroring PunchDualBottom. As with the other cups-
		/// entries, the keyword is the standard one prefixed with "cups-".
		/// </summary>
		[Name("cups-punch-dual-bottom")]
        [PpdKeyword("DualRevLandscape")]
        CupsPunchDualBottom = unchecked(0x40000000 | 0x004D),

		/// <summary>
		/// 0x40000000 | 0x4E = 0x4000004E, mirroring PunchTripleLeft with the TriplePortrait
		/// keyword.
		/// </summary>
		[Name("cups-punch-triple-left")]
        [PpdKeyword("TriplePortrait")]
        CupsPunchTripleLeft = unchecked(0x40000000 | 0x004E),

		/// <summary>
		/// 0x40000000 | 0x4F = 0x4000004F, mirroring PunchTripleTop with the TripleLandscape
		/// keyword.
		/// </summary>
		[Name("cups-punch-triple-top")]
        [PpdKeyword("TripleLandscape")]
        CupsPunchTripleTop = unchecked(0x40000000 | 0x004F),

		/// <summary>
		/// 0x40000000 | 0x50 = 0x40000050, mirroring PunchTripleRight with the TripleRevPortrait
		/// keyword.
		/// </summary>
		[Name("cups-punch-triple-right")]
        [PpdKeyword("TripleRevPortrait")]
        CupsPunchTripleRight = unchecked(0x40000000 | 0x0050),

		/// <summary>
		/// 0x40000000 | 0x51 = 0x40000051, mirroring PunchTripleBottom with the TripleRevLandscape
		/// keyword.
		/// </summary>
		[Name("cups-punch-triple-bottom")]
        [PpdKeyword("TripleRevLandscape")]
        CupsPunchTripleBottom = unchecked(0x40000000 | 0x051),

		/// <summary>
		/// 0x40000000 | 0x52 = 0x40000052, mirroring PunchQuadLeft with the QuadPortrait keyword.
		/// </summary>
		[Name("cups-punch-quad-left")]
        [PpdKeyword("QuadPortrait")]
        CupsPunchQuadLeft = unchecked(0x40000000 | 0x052),

		/// <summary>
		/// 0x40000000 | 0x53 = 0x40000053, mirroring PunchQuadTop with the QuadLandscape keyword.
		/// </summary>
		[Name("cups-punch-quad-top")]
        [PpdKeyword("QuadLandscape")]
        CupsPunchQuadTop = unchecked(0x40000000 | 0x053),

		/// <summary>
		/// 0x40000000 | 0x54 = 0x40000054, mirroring PunchQuadRight with the QuadRevPortrait
		/// keyword.
		/// </summary>
		[Name("cups-punch-quad-right")]
        [PpdKeyword("QuadRevPortrait")]
        CupsPunchQuadRight = unchecked(0x40000000 | 0x054),

		/// <summary>
		/// 0x40000000 | 0x55 = 0x40000055, mirroring PunchQuadBottom with the QuadRevLandscape
		/// keyword.
		/// </summary>
		[Name("cups-punch-quad-bottom")]
        [PpdKeyword("QuadRevLandscape")]
        CupsPunchQuadBottom = unchecked(0x40000000 | 0x055),

		/// <summary>
		/// Fold the sheet in a zig-zag fashion accordion-wise.
		/// </summary>
		[Name("cups-fold-accordion")]
        [PpdKeyword("Accordion")]
        CupsFoldAccordion = unchecked(0x40000000 | 0x05A),

		/// <summary>
		/// Fold the sheet in half twice, toward the center, 
		/// leaving a space in the centre.
		/// </summary>
		[Name("cups-fold-double-gate")]
        [PpdKeyword("DoubleGate")]
        CupsFoldDoubleGate = unchecked(0x40000000 | 0x05B),

		/// <summary>
		/// Fold the sheet twice, in halves, with the edge meeting in the center
		/// of the sheet to form a door shape.
		/// </summary>
		[Name("cups-fold-gate")]
        [PpdKeyword("Gate")]
        CupsFoldGate = unchecked(0x40000000 | 0x05C),

		/// <summary>
		/// Folds the sheet in half.
		/// </summary>
		[Name("cups-fold-half")]
        [PpdKeyword("Half")]
        CupsFoldHalf = unchecked(0x40000000 | 0x05D),

		/// <summary>
		/// Fold the sheet in a zig-zag fashion accordion-wise.
		/// </summary>
		[Name("cups-fold-half-z")]
        [PpdKeyword("HalfZ")]
        CupsFoldHalfZ = unchecked(0x40000000 | 0x05E),

		/// <summary>
		/// Fold the sheet twice, in halves, with the edge meeting in the center
		/// of the sheet to form a door shape.
		/// </summary>
		[Name("cups-fold-left-gate")]
        [PpdKeyword("LeftGate")]
        CupsFoldLeftGate = unchecked(0x40000000 | 0x05F),

		/// <summary>
		/// Folds the sheet in half twice.
		/// </summary>
		[Name("cups-fold-letter")]
        [PpdKeyword("Letter")]
        CupsFoldLetter = unchecked(0x40000000 | 0x060),

		/// <summary>
		/// Fold the sheet once in the center lengthwise so that the two open edges are
		/// against each other. This is also known as saddle fold.
		/// </summary>
		[Name("cups-fold-parallel")]
        [PpdKeyword("Parallel")]
        CupsFoldParallel = unchecked(0x40000000 | 0x061),

		/// <summary>
		/// Fold the sheet into four sections, each containing 1/4 of the sheet.
		/// </summary>
		[Name("cups-fold-poster")]
        [PpdKeyword("XFold")]
        CupsFoldPoster = unchecked(0x40000000 | 0x62),

		/// <summary>
		/// Fold the sheet twice, in halves, with the right edge meeting in the center
		/// of the sheet to form a door shape.
		/// </summary>
		[Name("cups-fold-right-gate")]
        [PpdKeyword("RightGate")]
        CupsFoldRightGate = unchecked(0x40000000 | 0x063),

		/// <summary>
		/// Fold the sheet in a zig-zag fashion.
		/// </summary>
		[Name("cups-fold-z")]
        [PpdKeyword("ZFold")]
        CupsFoldZ = unchecked(0x40000000 | 0x64),
	}
}
