// Bridge between the admin article form (Pages/admin/ArticleForm.razor.cs) and the Quill editor
// (quill.js, copied from npm by the build) that edits an article's body.
(function () {
    let editor = null;

    window.quillInterop = {
        // Makes a snow-theme editor on the element with this id; each change of its text is sent
        // to the .NET reference's UpdateHtmlContent as the editor's HTML.
        initializeQuill: function (elementId, dotNetRef) {
            editor = new Quill('#' + elementId, { theme: 'snow' });
            editor.on('text-change', function () {
                dotNetRef.invokeMethodAsync('UpdateHtmlContent', editor.root.innerHTML);
            });
        },

        // Puts the HTML into the editor; before there is an editor it has nothing to do.
        setHtmlContent: function (elementId, html) {
            if (editor) {
                editor.clipboard.dangerouslyPasteHTML(html || '');
            }
        },

        // Drops the current editor, so that it no longer reports its changes.
        destroyQuill: function () {
            if (editor) {
                editor.off('text-change');
            }
            editor = null;
        }
    };
})();
